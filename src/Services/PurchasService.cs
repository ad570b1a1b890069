/*
 * Wraps in-app billing so that each call connects, does one operation and disconnects again.
 * StartShopping buys and finalizes a product and reports success as a bool. GetPrice returns a
 * display string. Both turn any exception into false or "Unknow price".
 */
using Plugin.InAppBilling;

namespace Pinocchio.Services
{
    public class PurchasService
    {
        public async Task<bool> StartShopping(string id)
        {
            try
            {
                await CrossInAppBilling.Current.ConnectAsync();

                var purchase = await CrossInAppBilling.Current.PurchaseAsync(id, ItemType.InAppPurchase, null);

                // A null purchase counts as not bought, and nothing is finalized.
                if (purchase == null)
                {
                    return false;
                }
                else
                {
                    await CrossInAppBilling.Current.FinalizePurchaseAsync(purchase.TransactionIdentifier);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs on every path, including after the returns and after caught exceptions.
                await CrossInAppBilling.Current.DisconnectAsync();
            }
        }

        public async Task<string> GetPrice(string id)
        {
            try
            {
                await CrossInAppBilling.Current.ConnectAsync();

                var purchase = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.InAppPurchase, new string[] { id });
                await CrossInAppBilling.Current.DisconnectAsync();

                if (purchase != null && purchase.Count() > 0) 
                {
                    var firstOrDefault = purchase.FirstOrDefault();
                    // Only the first product is used, shown as the localized price followed by the
                    // currency code.
                    return $"{firstOrDefault.LocalizedPrice} {firstOrDefault.CurrencyCode}";
                }
                else return "Unknow price";
            }
            catch (Exception)
            {
                // The try block disconnects before its checks, so this covers failures that happen
                // before that disconnect.
                await CrossInAppBilling.Current.DisconnectAsync();
                return "Unknow price";
            }
        }
    }
}
