/*
 * Keeps rotating binary save files in Application.persistentDataPath. Save writes
 * prefix_(N+1).dat, stores N+1 under "last_save_" + prefix in PlayerPrefs, and deletes
 * prefix_(N-8).dat. Load tries the newest numbered file first and falls back to older ones when a
 * file is missing or fails to read. For example, with N = 10, Save writes _11 and deletes _2, and
 * a later Load tries _11 down to _4.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


public class PersistentData
{
    private const int saveCount = 8;


    public static T Load<T>(string filePrefix,bool isConcreateName=false) where T : class
    {
        int lastSave = PlayerPrefs.GetInt("last_save_" + filePrefix, 0);

        T obj = default(T);

        // Concrete-name mode reads just the single file prefix.dat. Numbered mode tries up to
        // saveCount files, stopping early below save 0.
        for (int i = 0; i < (isConcreateName?1:saveCount); i++)
        {
            if (lastSave - i < 0)
                break;

            string filePath;
            if (isConcreateName)
            {
                filePath = Application.persistentDataPath + "/" + filePrefix + ".dat";
            }
            else
            {
                filePath = GetFilePath(filePrefix, lastSave - i);
            }

            if (File.Exists(filePath))
            {
                FileStream file = null;

                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    file = File.Open(filePath, FileMode.Open);
                    // A failed deserialize or cast is caught below, and the loop moves on to the
                    // next older file.
                    obj = (T)bf.Deserialize(file);
                    Debug.Log("data loaded from " + filePath);
                    return obj;
                }
                catch (System.Exception ex)
                {
                    Debug.LogWarning("load file error: " + ex.Message);
                }
                finally
                {
                    if (file != null)
                    {
                        file.Dispose();
                    }
                }
            }
        }

        // Returns null when no file could be read.
        return obj;
    }

    public static void Save<T>(T obj, string prefix)
    {
        int lastSave = PlayerPrefs.GetInt("last_save_" + prefix, 0);
        string filePath = GetFilePath(prefix, lastSave + 1);

        FileStream file = null;
        try
        {
            BinaryFormatter bf = new BinaryFormatter();

            file = File.Open(filePath, FileMode.Create, FileAccess.Write);
            bf.Serialize(file, obj);

            // The counter advances only after Serialize succeeds, so a failed save leaves Load
            // reading the previous number.
            PlayerPrefs.SetInt("last_save_" + prefix, lastSave + 1);

            string lastToDelete = GetFilePath(prefix, lastSave - saveCount);

            // File.Delete does nothing for a missing file, so early saves with no file that old
            // pass through here.
            File.Delete(lastToDelete);

            Debug.LogWarning("good save file : " + filePath);
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("load file error: " + ex.Message);
        }
        finally
        {
            if (file != null)
            {
                file.Dispose();
            }
        }
    }


    private static string GetFilePath(string prefix, int saveId)
    {
        return Application.persistentDataPath + "/" + prefix + "_" + saveId + ".dat";
    }
}
