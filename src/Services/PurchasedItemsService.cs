/*
 * Tracks which game categories and ad removal the user has unlocked, keeping each flag both in
 * Preferences and in memory. Only the first instance does setup: it enables default categories,
 * then on a background task, on first run only, asks the in-app billing store for purchased
 * products and saves them. It then reloads the flags from Preferences. The public Add and Remove
 * methods persist a flag before updating memory, so the startup read finds it later.
 */
using Pinocchio.Enums;
using Plugin.InAppBilling;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pinocchio.Services
{
    public class PurchasedItemsService : INotifyPropertyChanged
    {
        public bool[] IsAvailableCategories { get; private set; }
        /// <summary>
        /// Built fresh on every read, e.g. [true, false] gives [false, true].
        /// </summary>
        public bool[] IsNotAvailableCategories => IsAvailableCategories.Select(x => !x).ToArray();
        public bool IsRemovedAds { get; private set; }

        private const string RemovedAds = "Ads";
        private const string Vip = "VIP";

        /// <summary>
        /// Array length is the number of GameType names, and each enum value cast to int is used as
        /// an index.
        /// </summary>
        private static int GameTypesCount => Enum.GetNames(typeof(GameType)).Length;

        private static bool _isInitialize;

        public PurchasedItemsService()
        {
            // The flag is static, so later instances return here and never assign
            // IsAvailableCategories.
            if (_isInitialize)
            {
                return;
            }
            _isInitialize = true;

            IsAvailableCategories = new bool[GameTypesCount];
            IsAvailableCategories[0] = true;
            IsAvailableCategories[1] = true;
            IsAvailableCategories[2] = true;
            IsAvailableCategories[3] = true;
            IsAvailableCategories[6] = true;

            // Runs after the constructor returns, so callers may read the default flags before the
            // stored ones load.
            Task.Run(async () =>
            {
                // Stays true until a store sync completes without throwing, so a failed sync is
                // retried on the next launch.
                var isFirstRunApp = Preferences.Get("FirstRunApp", true);
                if (isFirstRunApp)
                {
                    await SetPurchasesItems();
                }

                // A saved VIP flag unlocks everything and skips the per-category keys.
                var isVip = Preferences.Get(Vip, false);
                if (isVip)
                {
                    IsRemovedAds = true;
                    SetVip();
                }
                else
                {
                    IsRemovedAds = Preferences.Get(RemovedAds, false);
                    IsAvailableCategories[(int)GameType.Age18] = Preferences.Get(GameType.Age18.ToString(), false);
                    IsAvailableCategories[(int)GameType.GeneralKnowledge] = Preferences.Get(GameType.GeneralKnowledge.ToString(), false);
                    IsAvailableCategories[(int)GameType.Party] = Preferences.Get(GameType.Party.ToString(), false);
                    IsAvailableCategories[(int)GameType.SciFi] = Preferences.Get(GameType.SciFi.ToString(), false);
                    IsAvailableCategories[(int)GameType.WhatYouCanSay] = Preferences.Get(GameType.WhatYouCanSay.ToString(), false);
                }
            });
        }

        private async Task SetPurchasesItems()
        {
            try
            {
                // With throwException set, a failed connection jumps to the catch block and skips
                // setting FirstRunApp.
                await CrossInAppBilling.Current.ConnectAsync(throwException: true);
                var purchases = (await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase))
                    .Where(p => p.State == PurchaseState.Purchased)
                    .ToList();
                if (purchases.Any())
                {
                    // Any purchased product removes ads.
                    RemoveAds();

                    var productNames = purchases.Select(p => p.ProductId).ToList();
                    if (productNames.Contains("vip"))
                    {
                        AddVip();
                    }
                    else
                    {
                        // A product id such as "category_3" becomes (GameType)3; a suffix that
                        // does not parse throws before any category is added.
                        productNames
                            .Where(x => x.StartsWith("category_"))
                            .Select(x => (GameType)int.Parse(x.Replace("category_", "")))
                            .ToList()
                            .ForEach(x => AddCategorie(x));
                    }
                }

                Preferences.Set("FirstRunApp", false);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Disconnects whether the sync succeeded or threw.
                await CrossInAppBilling.Current.DisconnectAsync();
            }
        }

        public void AddCategorie(GameType gameType)
        {
            // The key is the enum name, the same key the constructor reads.
            Preferences.Set(gameType.ToString(), true);
            IsAvailableCategories[(int)gameType] = true;
            OnPropertyChanged(nameof(IsAvailableCategories));
            RemoveAds();
        }

        public void RemoveAds()
        {
            Preferences.Set(RemovedAds, true);
            IsRemovedAds = true;
        }

        public void AddVip()
        {
            Preferences.Set(Vip, true);
            SetVip();
            RemoveAds();
        }

        private void SetVip()
        {
            // Replaces the array with a new all-true one.
            IsAvailableCategories = Enumerable.Repeat(true, GameTypesCount).ToArray();
            OnPropertyChanged(nameof(IsAvailableCategories));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
