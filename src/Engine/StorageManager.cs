using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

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
