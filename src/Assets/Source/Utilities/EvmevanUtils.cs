using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class EvmevanUtils
{
    public static bool IsDirectoryWritable(string path)
    {
        try
        {
            if (!Directory.Exists(path))
            {
                return false;
            }

            string testFilePath = Path.Combine(path, Path.GetRandomFileName());
            using (File.Create(testFilePath, 1)) { }

            File.Delete(testFilePath);

            return true;
        }
        catch
        {
            return false;
        }
    }

    private static string GetPersistentDataPath(params string[] components)
    {
        try
        {
            string path = Path.DirectorySeparatorChar + string.Join(string.Empty + Path.DirectorySeparatorChar, components);

            // test existent
            if (!Directory.GetParent(path).Exists)
            {
                return null;
            }

            // try to create when not exist
            if (!Directory.Exists(path))
            {
                Debug.Log("creating directory: " + path);
                Directory.CreateDirectory(path);
            }

            // test can be written
            if (!IsDirectoryWritable(path))
            {
                Debug.LogWarning("persistent data path not writable: " + path);
                return null;
            }

            return path;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }

        return null;
    }

    private static string m_internalPersistentDataPath = null;
    public static string persistentDataPathInternal
    {
        get
        {
            if (string.IsNullOrEmpty(m_internalPersistentDataPath))
            {
                //default
                m_internalPersistentDataPath = Application.persistentDataPath;
                if (!IsDirectoryWritable(m_internalPersistentDataPath))
                {
                    // fallback
                    m_internalPersistentDataPath = GetPersistentDataPath("storage", "emulated", "0", "Android", "data", Application.identifier, "files");
                }
                if (string.IsNullOrEmpty(m_internalPersistentDataPath))
                {
                    // fallback alternative
                    m_internalPersistentDataPath = GetPersistentDataPath("data", "data", Application.identifier, "files");
                }
            }

            return m_internalPersistentDataPath;
        }
    }

    public static string appendPersistentPath(string _fileName, string _fileType)
    {
        return string.Format("{0}/{1}.{2}", EvmevanUtils.persistentDataPathInternal, _fileName, _fileType);
    }

  
    public static void SaveToFile(string filename, byte[] data)
    {
        if (string.IsNullOrEmpty(filename))
        {
            throw new ArgumentNullException("filename");
        }

        File.WriteAllBytes(appendPersistentPath(filename, "dat"), data);
    }

    public static bool ReadFromFile(string filename, out byte[] data)
    {
        data = null;

        if (string.IsNullOrEmpty(filename))
        {
            return false;
        }

        bool ret = true;

        string filespec = appendPersistentPath(filename, "dat");
        if (File.Exists(filespec))
        {
            data = File.ReadAllBytes(filespec);
        }

        return ret;
    }

   

    public static void SaveToFile(string filename, string data)
    {
        if (string.IsNullOrEmpty(filename))
        {
            throw new ArgumentNullException("filename");
        }

        File.WriteAllText(appendPersistentPath(filename, "txt"), data);
    }

    public static bool ReadFromFile(string filename, out string data)
    {
        data = string.Empty;

        // check string not empty
        if (string.IsNullOrEmpty(filename))
        {
            return false;
        }

        bool ret = true;

        // read from file
        string filespec = appendPersistentPath(filename, "txt");
        if (File.Exists(filespec))
        {
            data = File.ReadAllText(filespec);
        }

        return ret;
    }
  

    public static string getMd5Hash(string input)
    {
        MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
        byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

        StringBuilder sBuilder = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }

        return sBuilder.ToString();
    }

    public static string make64(string _str)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(_str);
        return Convert.ToBase64String(bytes);
    }

    public static string get64(string temp)
    {
        byte[] tempArr = Convert.FromBase64String(temp);
        return Encoding.UTF8.GetString(tempArr);

    }

    public static Byte[] GetBytes(String str)
    {
        Byte[] bytes = new Byte[str.Length * sizeof(Char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    public static String GetString(Byte[] bytes)
    {
        try
        {
            Char[] chars = new Char[bytes.Length / sizeof(Char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new String(chars);
        }
        catch
        {
            Debug.Log("error in GetString");
            return null;
        }


    }

    public static void QuitApplication()
    {
#if UNITY_IOS
		Application.Quit();
#else
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call<bool>("moveTaskToBack", true);
            jo.Call("finish");
        }
#endif
    }

}
