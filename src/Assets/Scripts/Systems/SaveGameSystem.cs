/*
 * Handlers register under a key. LoadGame parses the file once, marks the system loaded and passes
 * each handler its string with the saved version. SaveGame collects a fresh string from each
 * handler, stamps the running version code and the UTC time, then writes the JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

// The saved game: one file under the persistent data path holding each registered handler's data under its key
public class SaveGameSystem : MonoSingleton<SaveGameSystem>
{
    private const string SAVE_FILE_NAME = "savegame";

    private class SaveGameFile
    {
        public int Version;
        public DateTime Timestamp;
        public Dictionary<string, string> Data = new Dictionary<string, string>();
    }

    private readonly Dictionary<string, ISaveGameDataHandler> handlers = new Dictionary<string, ISaveGameDataHandler>();
    private SaveGameFile loadedFile;

    public bool IsLoaded { get; private set; }

    public bool HasSavedGame
    {
        get { return loadedFile != null; }
    }

    public DateTime LastSaveTime
    {
        get { return loadedFile != null ? loadedFile.Timestamp : DateTime.UtcNow; }
    }

    public void RegisterSaveGameData(string key, ISaveGameDataHandler handler)
    {
        // Registering a key again replaces its handler.
        handlers[key] = handler;

        // A handler that registers after the load gets its data at once
        if (IsLoaded)
        {
            LoadHandler(key, handler);
        }
    }

    /// <summary>
    /// Registers the instance only if it implements ISaveGameDataHandler; otherwise it logs an
    /// error and registers nothing.
    /// </summary>
    public void RegisterSaveGameData(string key, PlayerCreatureSystem instance)
    {
        ISaveGameDataHandler handler = instance as ISaveGameDataHandler;
        if (handler == null)
        {
            Debug.LogError("SaveGameSystem: " + key + " can't be saved, PlayerCreatureSystem is no ISaveGameDataHandler");
            return;
        }
        RegisterSaveGameData(key, handler);
    }

    public void LoadGame()
    {
        string text;
        // A failed read, an empty file or a parse error leaves loadedFile unchanged, which is null
        // on a first load.
        if (EvmevanUtils.ReadFromFile(SAVE_FILE_NAME, out text) && !string.IsNullOrEmpty(text))
        {
            try
            {
                loadedFile = JsonConvert.DeserializeObject<SaveGameFile>(text);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // IsLoaded is set before the loop so that handlers registering during it are loaded on
        // registration. The loop walks a copy because those registrations change the dictionary.
        IsLoaded = true;
        foreach (KeyValuePair<string, ISaveGameDataHandler> pair in new List<KeyValuePair<string, ISaveGameDataHandler>>(handlers))
        {
            LoadHandler(pair.Key, pair.Value);
        }
    }

    private void LoadHandler(string key, ISaveGameDataHandler handler)
    {
        string data;
        // A key absent from the file leaves the handler's state untouched. A throwing handler is
        // logged without stopping the others.
        if (loadedFile == null || !loadedFile.Data.TryGetValue(key, out data))
        {
            return;
        }

        try
        {
            handler.LoadSaveGameData(loadedFile.Version, data);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void SaveGame()
    {
        SaveGameFile file = new SaveGameFile();
        file.Version = MonoSingleton<GameVersion>.Instance.GetVersionCode();
        file.Timestamp = DateTime.UtcNow;

        // Keep what was loaded for keys whose handler is missing or fails now
        if (loadedFile != null)
        {
            file.Data = new Dictionary<string, string>(loadedFile.Data);
        }

        foreach (KeyValuePair<string, ISaveGameDataHandler> pair in handlers)
        {
            try
            {
                // With no loaded file, a handler that throws gets no entry at all.
                file.Data[pair.Key] = pair.Value.GetSaveGameData();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        EvmevanUtils.SaveToFile(SAVE_FILE_NAME, JsonConvert.SerializeObject(file));
        // The written file becomes the loaded one, so HasSavedGame turns true.
        loadedFile = file;
    }
}
