/*
 * Adds account verification to native shipper accounts whose backing account is a postage account.
 * VerifyAccount clears IsValidated and creates a temporary account from the backing account's
 * module. It then runs a caller-supplied check against that temporary account in a background
 * task, removes it afterwards, and finally sets IsValidated from the outcome. IsAccountVerified is
 * a ready-made check for this: it sets credentials and treats the account as verified when its
 * state is UPDATED, requesting the postage balance first if it is not.
 */
using System;
using System.Threading.Tasks;
using cordage = com.nortetor.cordage;
using system = System;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Images;
using ReadyShipper.Constants;
using com.nortetor.cordage.model;
using com.nortetor.cordage.packages.shipment;
using com.nortetor.cordage.registration.accounts;
using com.nortetor.cordage.plugins;

namespace ReadyShipper.Model.Shipping
{
    public abstract class NativeShipperPostageAccount<T, ModuleT> : NativeShipperAccount<T, ModuleT>
        where T : cordage.plugins.ShipperPostageAccount
        where ModuleT : cordage.plugins.ShippingModule
    {
        public NativeShipperPostageAccount(T cordageAccount) : base(cordageAccount) { }

        /// <summary>
        /// Verify the account asynchronously using a temporary account.
        /// </summary>
        /// <param name="verifier"></param>
        public void VerifyAccount(system.Func<T, bool> verifier)
        {
            // Without a backing account there is no module to create the temporary account from,
            // so IsValidated keeps its previous value.
            if (CordageAccount == null) { return; }

            // Not validated until the verification below completes
            IsValidated = false;

            // Create temporal account to validate
            T newAccount = (T)CordageAccount.getModule().createTemporalAccount();

            // Do it asynchronously
            system.Threading.Tasks.Task.Factory.StartNew<bool>(() =>
            {
                try
                {
                    // The check runs against the temporary account, never CordageAccount itself. A
                    // null verifier counts as not verified.
                    return verifier?.Invoke(newAccount) ?? false;
                }
                catch (Exception e)
                {
                    e.Log(string.Format("Unable to verify account.\r\n\tReason is {0}", e.Message));
                }
                finally
                {
                    // Delete just used account
                    CordageAccount.getModule().removeAccount(newAccount);
                }

                // Reached only when the verifier threw; the exception has been logged and the
                // result becomes false.
                return false;
            })
            .ContinueWith<bool>((task) => 
            {
                // Process validated result.
                return IsValidated = task.Result;
            });
        }

        /// <summary>
        /// This changes the given account's username and password before testing it. The postage
        /// balance request is made only for its effect on the account state; its return value is
        /// ignored.
        /// </summary>
        public virtual bool IsAccountVerified(T account, string username, string password)
        {
            account.setUsername(username);
            account.setPassword(password);

            var isVerified = account.getState() == AccountState.UPDATED;
            if (!isVerified)
            {
                // Current state is not updated; so we updating manually.
                account.getShipModule().getPostageBalance(account);
                isVerified = account.getState() == AccountState.UPDATED;
            }
            
            return isVerified;
        }
    }
}
