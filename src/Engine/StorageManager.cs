using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using KittyRun;
using KittyRun.Engine;

namespace KittyRun.Engine
{
    public class StorageDeviceEventArgs : System.EventArgs
    {
        public StorageDeviceSelectorEventResponse EventResponse { get; set; }
    }


    public class StorageDevicePromptEventArgs : System.EventArgs
    {
        public Boolean PromptForDevice { get; set; }
    }

    /// <summary>
    /// The selector response carried in StorageDeviceEventArgs.EventResponse.
    /// </summary>
    public enum StorageDeviceSelectorEventResponse
    {
        None,
        Prompt,
        Force
    }

    /// <summary>
    /// Keeps the storage device the lap times are saved on: PromptForDevice shows the device
    /// selector, and a cancelled selection or a device that goes away raises an event whose
    /// EventResponse decides whether the selector is shown again.
    /// </summary>
    public class StorageDeviceManager : GameComponent
    {
        private StorageDevice mDevice;
        private bool mPromptRequested = false;

        public event EventHandler<StorageDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<StorageDeviceEventArgs> DeviceDisconnected;

        public StorageDeviceManager(Game game) : base(game) { }

        /// <summary>
        /// The chosen device, or null while none is chosen.
        /// </summary>
        public StorageDevice Device
        {
            get { return mDevice; }
        }

        /// <summary>
        /// Asks for the device selector at the next Update, unless a device is already chosen.
        /// </summary>
        public void PromptForDevice()
        {
            if (mDevice == null)
            {
                mPromptRequested = true;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (mDevice != null && !mDevice.IsConnected)
            {
                mDevice = null;
                mPromptRequested = Raise(DeviceDisconnected);
            }

            if (mPromptRequested && !Guide.IsVisible)
            {
                mPromptRequested = false;
                Guide.BeginShowStorageDeviceSelector(DeviceSelected, null);
            }

            base.Update(gameTime);
        }

        private void DeviceSelected(IAsyncResult result)
        {
            mDevice = Guide.EndShowStorageDeviceSelector(result);

            if (mDevice == null)
            {
                mPromptRequested = Raise(DeviceSelectorCanceled);
            }
        }

        /// <summary>
        /// Raises the event and answers whether the handler wants the selector shown again.
        /// </summary>
        private bool Raise(EventHandler<StorageDeviceEventArgs> mEvent)
        {
            StorageDeviceEventArgs args = new StorageDeviceEventArgs();

            if (mEvent != null)
            {
                mEvent(this, args);
            }
            return args.EventResponse != StorageDeviceSelectorEventResponse.None;
        }
    }

    //this is to save the data
    [Serializable()]
    public struct ScoreBoardSave
    {
        
        /// <summary>
        /// Holds every score board as one saveable value. Being a public field, the array is
        /// included by XML serialization.
        /// </summary>
        public ScoreBoard[] mScoreBoards;
    }
}
