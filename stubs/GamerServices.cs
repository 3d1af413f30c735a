// Stand-in for XNA 3.1's GamerServices (sign-in, profiles, the store and the storage device
// selector). Nothing here talks to a service: one local, offline profile named after the OS user
// signs in on PlayerIndex.One, the game stays in trial (only a test may change that through
// SimulateTrialMode), the store sells nothing, and the one storage device is always chosen.

using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        internal static Game mGame;

        public GamerServicesComponent(Game game) : base(game)
        {
            mGame = game;
        }
    }

    public static class Guide
    {
        static bool mSimulateTrialMode = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// True while unpaid; nothing in the game can buy it.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return mSimulateTrialMode; }
        }

        public static bool SimulateTrialMode
        {
            get { return mSimulateTrialMode; }
            set { mSimulateTrialMode = value; }
        }

        /// <summary>
        /// Signs in the local profile on PlayerIndex.One; a second call changes nothing.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers.Count == 0)
            {
                Gamer.SignedInGamers.Add(new SignedInGamer(Environment.UserName, PlayerIndex.One));
            }
        }

        /// <summary>
        /// The store is not reachable: nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            SelectorResult result = new SelectorResult(state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        class SelectorResult : IAsyncResult
        {
            public SelectorResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public abstract class Gamer
    {
        static List<SignedInGamer> mSignedInGamers = new List<SignedInGamer>();

        public static List<SignedInGamer> SignedInGamers
        {
            get { return mSignedInGamers; }
        }

        public string Gamertag { get; protected set; }
    }

    public class SignedInGamer : Gamer
    {
        GamerProfile mProfile;

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPrivileges Privileges { get; private set; }

        public GamerProfile GetProfile()
        {
            if (mProfile == null)
            {
                mProfile = new GamerProfile(new Texture2D(GamerServicesComponent.mGame.GraphicsDevice, 64, 64));
            }
            return mProfile;
        }
    }

    public class GamerPrivileges
    {
        /// <summary>
        /// An offline profile may not buy.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class GamerProfile
    {
        internal GamerProfile(Texture2D gamerPicture)
        {
            GamerPicture = gamerPicture;
        }

        public Texture2D GamerPicture { get; private set; }
    }
}
