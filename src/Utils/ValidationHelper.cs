/*
 * Guard helpers that throw when a value is null or an index falls outside a range, with the
 * calling member's name taken from CallerMemberName.
 */
using System;
using System.Runtime.CompilerServices;

namespace ReadyShipper.Utils
{
     public static class ValidationHelper
     {
         /// <summary>
         /// Returns the value unchanged so the check can be chained. A non-nullable value type
         /// never fails it.
         /// </summary>
         public static T CheckNotNull<T>(this T value, string message = null, [CallerMemberName] string memberName = null)
         {
             if (value == null)
             {
                throw new ArgumentNullException(message ?? $"Value of type '{typeof(T).FullName}' is null at {memberName}.");
             }
             return value;
         }

         /// <summary>
         /// Both bounds are inclusive: with bounds 0 and 5, index 5 passes and index 6 throws
         /// ArgumentOutOfRangeException.
         /// </summary>
         public static void CheckInRange(int index, int minIndex, int maxIndex, [CallerMemberName] string memberName = null)
         {
             Assert<ArgumentOutOfRangeException>(
                 index >= minIndex && index <= maxIndex,
                 $"The index ({index}) is outside the bounds ({minIndex}, {maxIndex}) at {memberName}.");
         }

         /// <summary>
         /// T is built through a one-string constructor found at run time. The new() constraint
         /// alone does not guarantee one, and a type without it fails inside CreateInstance
         /// instead.
         /// </summary>
         public static void Assert<T> (bool condition, string message) where T : Exception, new()
         {
             if (!condition)
             {
                 throw (T) Activator.CreateInstance(typeof (T), new object[] { message });
             }
         }
     }
 }
