using UnityEngine;
using System.IO;
using SharpConfig;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Process-wide settings: the menu's choices that the levels read, and the video options kept in
/// client.cfg in the data folder.
/// </summary>
public class Settings : MonoBehaviour
{
    public static bool singleplayerMode = true;
    public static bool useGamepad;
    public static int sceneToLoad;
    public static bool loadFromCheckpoint;

    /// <summary>
    /// Loaded when the class is first used and again in every Awake, so changes that were never
    /// applied are dropped and the file is read before any level or SelectBox needs it.
    /// </summary>
    public static Configuration clientcfg = LoadConfig();

    void Awake()
    {
        clientcfg = LoadConfig();
    }

    public void EnableGamePad()
    {
        useGamepad = true;
    }

    public void DisableGamePad()
    {
        useGamepad = false;
    }

    public void EnableSingleplayerMode()
    {
        singleplayerMode = true;
    }

    public void DisableSingleplayerMode()
    {
        singleplayerMode = false;
    }

    /// <summary>
    /// Applies the frame cap, and film grain and FXAA when the main camera has those effects,
    /// then saves client.cfg.
    /// </summary>
    public static void ApplyVideoSettings()
    {
        Application.targetFrameRate = clientcfg["Video"]["MaxFPS"].GetValue<int>();

        Camera cam = Camera.main;
        if (cam)
        {
            NoiseAndGrain grain = cam.GetComponent<NoiseAndGrain>();
            if (grain) grain.enabled = clientcfg["Video"]["FilmGrain"].GetValue<bool>();
            Antialiasing fxaa = cam.GetComponent<Antialiasing>();
            if (fxaa) fxaa.enabled = clientcfg["Video"]["FXAA"].GetValue<bool>();
        }

        Directory.CreateDirectory(Application.persistentDataPath);
        clientcfg.SaveToFile(ConfigPath());
    }

    static string ConfigPath()
    {
        return Path.Combine(Application.persistentDataPath, "client.cfg");
    }

    /// <summary>
    /// Values missing from the file get defaults. Other Video keys are filled by their SelectBox.
    /// </summary>
    static Configuration LoadConfig()
    {
        string path = ConfigPath();
        Configuration cfg;
        if (File.Exists(path))
        {
            cfg = Configuration.LoadFromFile(path);
        }
        else
        {
            cfg = new Configuration();
        }
        SetDefault(cfg, "MaxFPS", "60");
        SetDefault(cfg, "FilmGrain", "True");
        SetDefault(cfg, "FXAA", "True");
        return cfg;
    }

    static void SetDefault(Configuration cfg, string key, string value)
    {
        if (string.IsNullOrEmpty(cfg["Video"][key].Value))
        {
            cfg["Video"][key].Value = value;
        }
    }
}
