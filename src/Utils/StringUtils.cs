/*
 * Builds user-facing strings: a name that does not clash with existing ones, and an English
 * sentence that lists values with the right verb form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using static System.FormattableString;

namespace ReadyShipper.Utils
{
    public static class StringUtils
    {
        public static string GenerateNewName(string template, List<string> busyNames)
        {
            if (!busyNames.Contains(template))
            {
                return template;
            }

            // Suffixes start at 1 and grow until one is free: with busy names [Box, Box 1] the
            // result is Box 2. Matching is exact and case-sensitive.
            var number = 1;
            while (true)
            {
                var newName = $"{template} {number}";
                if (!busyNames.Contains(newName))
                {
                    return newName;
                }

                number++;
            }

        }

        /// <summary>
        /// Examples with the defaults: [A] gives 'A is required.', [A, B] gives 'A and B are
        /// required.', [A, B, C] gives 'A, B and C are required.', [A, B, C, D] gives 'A, B, C and
        /// D are required.', and five or more give 'A, B, C and some other ones are required.'
        /// </summary>
        public static string BuildFriendlyMessageBasedOnList(List<string> values, string singularBe = "is", string pluralBe = "are", string additionalMessage = "required")
        {
            if (values.Count == 0)
            {
                // An empty list throws here instead of producing a sentence with no subject.
                throw new InvalidOperationException("Values list cannot be empty.");
            }

            string valuesField;

            switch (values.Count)
            {
                case 1:
                    {
                        valuesField = values.First();
                        break;
                    }
                case 2:
                    {
                        valuesField = $"{values.First()} and {values.Last()}";
                        break;
                    }
                case 3:
                    {
                        valuesField = $"{values.First()}, {values[1]} and {values.Last()}";
                        break;
                    }
                default:
                    {
                        valuesField = string.Join(", ", values.Take(3)) + " and ";
                        if (values.Count == 4)
                        {
                            valuesField += Invariant($"{values.Last()}");
                        }
                        else
                        {
                            valuesField += "some other ones";
                        }

                        break;
                    }
            }

            // Only a single value takes the singular verb; every longer list, including the 'some
            // other ones' case, takes the plural.
            valuesField += values.Count == 1 ? Invariant($" {singularBe}") : Invariant($" {pluralBe}");

            valuesField += Invariant($" {additionalMessage}.");

            return valuesField;
        }
    }
}
