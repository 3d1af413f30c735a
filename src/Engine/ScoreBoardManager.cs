/*
 * Holds six static score boards and saves or loads all of them as one XML array of GameScore in a
 * storage container. The array holds ten entries per board, in board order. FileIO is the entry
 * point. It skips saving in trial mode, does nothing while the Guide is visible, and does nothing
 * unless the storage device shared by KittyRunGame is connected. Initalize must run first, because
 * both directions index mScoreBoards and load writes back in the same board-then-slot order the
 * save used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace KittyRun.Engine
{
    class ScoreBoardManager
    {
        public static ScoreBoard[] mScoreBoards;
        
        private static String mContainerName = "AdventurePetsTimes";
        private static String mFileName = "avpetslaptimes.xml";
        private static IAsyncResult result;
        private static GraphicsDeviceManager graphics;
        private static bool GameIORequested = false;
        static StorageContainer container = null;
        private static bool StorageDeviceSelectorShowed = false;
        static StorageDevice device = null;

        public static void Initalize()
        {
            // The board count fixes the file size: SaveData allocates Length * 10 entries, so six
            // boards give 60.
            mScoreBoards = new ScoreBoard[6];
            mScoreBoards[0] = new ScoreBoard();
            mScoreBoards[1] = new ScoreBoard();
            mScoreBoards[2] = new ScoreBoard();
            mScoreBoards[3] = new ScoreBoard();
            mScoreBoards[4] = new ScoreBoard();
            mScoreBoards[5] = new ScoreBoard();
        }

        public static void FileIO(String action, Dictionary<String, int> mSettings)
        {
            // In trial mode loading is still allowed, but saving returns early.
            if (Guide.IsTrialMode == true && action == "save")
            {
                return;
            }

            if (Guide.IsVisible == true)
            {
                return;
            }

            StorageDeviceSelectorShowed = false;

            int mControllerIndex = mSettings["main_controller"];

            if (mControllerIndex != 0 && mControllerIndex != 1)
            {
                mControllerIndex = 0;
            }
            // The device comes from the game's shared storage manager; a null or disconnected
            // device makes the call a no-op.
            device = KittyRunGame.mStorageManager.Device;
              
            if (device != null && device.IsConnected == true)
            {
                Console.WriteLine("IO Operation");
                if (action == "load")
                {
                    LoadData(ScoreBoardManager.device, ScoreBoardManager.mContainerName, ScoreBoardManager.mFileName);
                }
                else if (action == "save")
                {
                    SaveData(ScoreBoardManager.device, ScoreBoardManager.mContainerName, ScoreBoardManager.mFileName);
                }
            }
        }

        private static void SaveData(StorageDevice device, String containerName, String fileName)
        { 
            // Connection and Guide state are checked again here because SaveData receives the
            // device as a parameter.
            if (device.IsConnected && !Guide.IsVisible)
            {
                FileStream lFileStream = null;
                try
                {
                    container = device.OpenContainer(containerName);
                    string filePath = Path.Combine(container.Path, fileName);
                    // FileMode.Create truncates any existing file, so a shorter write leaves no
                    // old entries behind.
                    lFileStream = File.Open(filePath, FileMode.Create, FileAccess.Write);
                    XmlSerializer lSerializer = new XmlSerializer(typeof(GameScore[]));

                    GameScore[] lScoresList = new GameScore[ScoreBoardManager.mScoreBoards.Length * 10];

                    int index = 0;
                    for (int i = 0; i < ScoreBoardManager.mScoreBoards.Length; i++)
                    {
                        GameScore[] tempScores = ScoreBoardManager.mScoreBoards[i].GetScores();
                        for (int j = 0; j < 10; j++)
                        {
                            // Slot j of board i lands at index i * 10 + j; for example, board 2
                            // slot 3 is entry 23. This assumes GetScores returns at least ten
                            // entries.
                            lScoresList[index++] = tempScores[j];
                        }
                    }
                    lSerializer.Serialize(lFileStream, lScoresList);
                    lFileStream.Close();
                    container.Dispose();
                }
                catch (Exception e)
                {
                    // On any failure the scores are not written. The stream and container are
                    // released so the container is not left open.
                    Console.WriteLine("Save Failed: " + e.ToString());

                    if (lFileStream != null)
                        lFileStream.Close();
                    if (container != null)
                        container.Dispose();
                }
            }

        }

        private static void LoadData(StorageDevice device, String containerName, String fileName)
        {
            container = device.OpenContainer(containerName);
            string filePath = Path.Combine(container.Path, fileName);
            // With no file, the boards keep whatever they held, which after Initalize is fresh
            // ScoreBoard objects.
            if (!File.Exists(filePath))
            {
                Console.WriteLine("IO: No existing save game found.");
                container.Dispose();
                return;
            }

            FileStream lFileStream = File.Open(filePath, FileMode.Open, FileAccess.Read);

            try
            {
                XmlSerializer lSerializer = new XmlSerializer(typeof(GameScore[]));
                GameScore[] lScoresList = (GameScore[])lSerializer.Deserialize(lFileStream);

                int index = 0;
                for (int i = 0; i < ScoreBoardManager.mScoreBoards.Length; i++)
                {
                    GameScore[] scoreList = ScoreBoardManager.mScoreBoards[i].GetScores();
                    for (int j = 0; j < 10; j++)
                    {
                        // Reads back with the same i * 10 + j layout as SaveData, so the file's
                        // entries return to the boards and slots they came from.
                        ScoreBoardManager.mScoreBoards[i].SetScore(lScoresList[index++], j);
                    }
                }
            }

            catch (Exception e)
            {
                Console.WriteLine(e);

                lFileStream.Close();
                container.Dispose();
            }

            lFileStream.Close();
            container.Dispose();
            Console.WriteLine("IO: Save Data");
        }
    }
}
