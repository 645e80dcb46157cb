/*
 * Holds named int, bool and string values in three dictionaries behind one lazily created
 * instance, and persists them as Savegame.xml in the title storage folder through XmlSerializer.
 * LoadContent must run first: it creates empty dictionaries and then replaces them with the saved
 * file if one exists. Getters fall back to 0, false or "" for unknown names, and setters add or
 * overwrite entries. ResetData deletes the file and reloads, leaving the store empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace TalmeLix
{
    public class DataCollector
    {
        /// <summary>
        /// Created on the first Get call and shared from then on.
        /// </summary>
        private static DataCollector Self;

        [System.Serializable]
        public struct SaveableData
        {
            public SerializableDictionary<string, int> IntData;
            public SerializableDictionary<string, bool> BoolData;
            public SerializableDictionary<string, string> StringData;
        }
        /// <summary>
        /// As a struct its dictionary fields stay null until LoadContent runs, so any get or set
        /// before then fails.
        /// </summary>
        private SaveableData Data;

        private DataCollector() { }
        public static DataCollector Get()
        {
            if (Self == null)
            {
                Self = new DataCollector();
            }
            return Self;
        }

        /// <summary>
        /// Fresh dictionaries are made before loading so the store is usable even when no save file
        /// exists.
        /// </summary>
        public void LoadContent()
        {
            Data = new SaveableData();
            Data.IntData = new SerializableDictionary<string,int>();
            Data.BoolData = new SerializableDictionary<string, bool>();
            Data.StringData = new SerializableDictionary<string, string>();
            LoadData();
        }

        /// <summary>
        /// An unknown name yields 0 instead of an exception.
        /// </summary>
        public int GetInt(string name)
        {
            try
            {
                return Data.IntData[name];
            }
            catch (KeyNotFoundException e)
            {
                return 0;
            }
        }

        public bool GetBool(string name)
        {
            try
            {
                return Data.BoolData[name];
            }
            catch (KeyNotFoundException e)
            {
                return false;
            }
        }

        public string GetString(string name)
        {
            try
            {
                return Data.StringData[name];
            }
            catch (KeyNotFoundException e)
            {
                return "";
            }
        }

        public void SetValue(string name, int value)
        {
            Data.IntData[name] = value;
        }
        public void SetValue(string name, bool value)
        {
            Data.BoolData[name] = value;
        }
        public void SetValue(string name, string value)
        {
            Data.StringData[name] = value;
        }

        /// <summary>
        /// A name that was never set is left absent instead of being created, so Increment only
        /// counts values already stored.
        /// </summary>
        public void Increment(string name)
        {
            try
            {
                Data.IntData[name]=Data.IntData[name]+1;
            }
            catch (KeyNotFoundException e)
            {
            }
        }

        /// <summary>
        /// Deleting the file first means the LoadData call inside LoadContent finds nothing and the
        /// empty dictionaries remain.
        /// </summary>
        public void ResetData()
        {
            string fileString = Path.Combine(StorageContainer.TitleLocation, "Savegame.xml");
            if (File.Exists(fileString))
            {
                File.Delete(fileString);
            }
            LoadContent();
        }

        /// <summary>
        /// Returns false only when the old file cannot be deleted; the new file is then written
        /// from the current data.
        /// </summary>
        public bool SaveData()
        {
            string fileString = Path.Combine(StorageContainer.TitleLocation, "Savegame.xml");
            if (File.Exists(fileString))
            {
                try
                {
                    File.Delete(fileString);
                }
                catch
                {
                    return false;
                }
            }
            FileStream fileStream = File.Open(fileString, FileMode.OpenOrCreate);
            XmlSerializer serializer = new XmlSerializer(typeof(SaveableData));

            serializer.Serialize(fileStream, Data);
            fileStream.Close();

            return true;
        }

        /// <summary>
        /// On success the loaded data replaces all three dictionaries; with no file it returns
        /// false and the current data stays as it is.
        /// </summary>
        public bool LoadData()
        {
            string fileString = Path.Combine(StorageContainer.TitleLocation, "Savegame.xml");
            if (File.Exists(fileString) == false)
            {
                return false;
            }

            FileStream fileStream = File.Open(fileString, FileMode.Open, FileAccess.Read);

            XmlSerializer serializer = new XmlSerializer(typeof(SaveableData));
            Data = (SaveableData)serializer.Deserialize(fileStream);
            fileStream.Close();

            return true;
        }
    }
}
