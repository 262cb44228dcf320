/*
 * Saves a PNG of the main camera's view when Escape is pressed, on any platform but Android and
 * iPhone, and also declares StoreData, the serializable store state that StoreScreen reads and
 * rewrites. The capture runs from Update into SaveTextureToFile. That method makes a ScreenShots
 * folder on the desktop, renders Camera.main into an offscreen RenderTexture of resWidth by
 * resHeight and copies it into a Texture2D. It then encodes the pixels as PNG and writes them as
 * Name plus ".png". StoreData only sets defaults; StoreScreen later replaces or fills its lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveTexture : MonoBehaviour
{
    public string Name;
    public int resWidth = 1024;
    public int resHeight = 768;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SaveTextureToFile();
        }
    }

    void SaveTextureToFile()
    {
        // On Android and iPhone players the method returns at once, so no folder, render or file
        // is made there.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        // Get the path and folder name for where we want to save it
        string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        string folderName = "ScreenShots";
        folderPath = Path.Combine(folderPath, folderName);

        // Create folder if it doesn't exist
        try
        {
            // A failure to create the folder is only logged; the Directory.Exists check below then
            // skips the capture instead of throwing.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

        }
        catch (System.Exception ex)
        {
            Debug.LogError("Failed to create directory " + ex.Message);
        }


        // Check if the directory exists
        if (Directory.Exists(folderPath))
        {
            // Skip if a file with this name already exists
            string filename = Name + ".png";
            string filePath = Path.Combine(folderPath, filename);

            // Each Name is written only once: if the PNG is already there, the method returns
            // before rendering, so pressing Escape again with the same Name does nothing.
            if (File.Exists(filePath))
            {
                return;
            }
            // Actually save the image
            RenderTexture renTex = new RenderTexture(resWidth, resHeight, 32);
            Camera.main.targetTexture = renTex;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);
            Camera.main.Render();
            RenderTexture.active = renTex;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            // Clearing both targets returns the camera to drawing on screen.
            Camera.main.targetTexture = null;
            RenderTexture.active = null;

            // Encode the texture as a PNG
            byte[] bytes = screenShot.EncodeToPNG();

            // Save the file as a byte array using a FileStream and BinaryWriter
            try
            {

                // FileMode.Create replaces an existing file or makes a new one. Any exception
                // while opening, writing or closing is caught and logged, and the folder is opened
                // only after a successful write.
                FileStream file = File.Open(filePath, FileMode.Create);
                BinaryWriter binary = new BinaryWriter(file);
                binary.Write(bytes);
                file.Close();
                Application.OpenURL(folderPath);

            }
            catch (System.Exception ex)
            {
                Debug.LogError("Failed to save image: " + ex.Message);
            }

            Destroy(renTex);
        }
    }
}

/// <summary>
/// Serializable so its lists and counters can be stored with the rest of the data that StoreScreen
/// reaches through ProgressManager.instance.data.storeData.
/// </summary>
[System.Serializable]
public class StoreData
{
    public List<StoreScreen.StoreItemsData> locationCombo;
    public List<StoreScreen.StoreItemsData> tableCombo;
    public List<StoreScreen.StoreItemsData> SpclOfrCmb2;
    public List<StoreScreen.StoreItemsData> starterPack;
    public List<StoreScreen.StoreItemsData> starterPack2;

    public List<StoreScreen.StoreItemsData> DlyDls;
    public List<StoreScreen.StoreItemsData> CrntSpnItms;
    public int SpndCnt;
    public int VideoAdsWatchedCnt;
    public string lstFreSpnTm;
    public bool hasFreSpn;
    public bool IsSpnActvd;
    //Constructor
    public StoreData()
    {
        locationCombo = new List<StoreScreen.StoreItemsData>();
        tableCombo = new List<StoreScreen.StoreItemsData>();
        SpclOfrCmb2 = new List<StoreScreen.StoreItemsData>();
        DlyDls = new List<StoreScreen.StoreItemsData>();
        // Seven placeholder entries of type none are made because DailyDealsDisplay indexes DlyDls
        // by slot 0 to 6 and regenerates every entry whose type is none.
        for (int i = 0; i < 7; i++)
        {
            StoreScreen.StoreItemsData item = new StoreScreen.StoreItemsData();
            item.ItmTyp = StoreScreen.RewardItemsList.none;
            DlyDls.Add(item);
        }
        CrntSpnItms = new List<StoreScreen.StoreItemsData>();
        lstFreSpnTm = string.Empty;
        hasFreSpn = false;
        IsSpnActvd = false;
        SpndCnt=0;
        VideoAdsWatchedCnt=0;
        starterPack = new List<StoreScreen.StoreItemsData>();
        starterPack2 = new List<StoreScreen.StoreItemsData>();
    }
}
