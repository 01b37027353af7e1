/*
 * Loads every image in the folder of a chosen file into a caller-supplied texture list, showing a
 * loading screen with progress. loadFolder starts the LoadFolder coroutine. jpg and png files are
 * fetched through WWW one at a time in a nested coroutine, while dcm files are decoded in the same
 * frame with the Dicom library. loadingFolder is set when loading is requested and cleared once
 * the loop and the wait that follows have finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

using Dicom;
using Dicom.Imaging;

public class loadImageFolder : MonoBehaviour {

	// Use this for initialization
	void Start () {
        fileTypes = new string[3];
        fileTypes[0] = ".jpg";
        fileTypes[1] = ".png";
        fileTypes[2] = ".dcm";

    }

    public bool loadingFolder;
    public GameObject loadingScreen;
    public Text loadingScreenText;
    string[] fileTypes;
    int loadTotal;

    int loadPosition;
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Sets loadingFolder before anything else. A null path only logs a message.
    /// </summary>
    public void loadFolder(string path,List<Texture2D> textures,bool compress)
    {
        loadingFolder = true;
        if(path!=null)
        {
            StartCoroutine(LoadFolder(path,textures,compress));
        }
        else
        {
            Debug.Log("no path specified");
        }
    }
    

    IEnumerator LoadFolder(string path,List<Texture2D> textures,bool compress)
    {
        loadingScreen.SetActive(true);
        loadingScreenText.text = "Loading Images";
        loadingFolder = true;
        // path names one file; its folder and extension decide what loads. Example:
        // scan/ax0001.png loads every .png in scan.
        if(path!=null && File.Exists(path))
        {
            string directory = directoryInfo.removeFileFromPath(path);
            string ext = Path.GetExtension(path);
            // Files load in the order Directory.GetFiles returns, which is not guaranteed to be
            // sorted.
            string[] files = Directory.GetFiles(directory,("*"+ext));
            loadTotal = files.Length;
            loadingScreenText.text = "Loading Image 0 / " + files.Length;
            for(int i=0;i<files.Length;i++)
            {
                loadPosition = loadPosition+1;
                if(File.Exists(files[i]))
                {
                    if((ext==".jpg")|(ext==".png"))
                    {
                        // Waiting on the nested coroutine loads images one at a time; the extra
                        // yield gives the frame back before the next file.
                        yield return StartCoroutine(loadTexture(files[i],textures,compress));
                        yield return 0;

                    }
                    else if(ext==".dcm")
                    {
                        // Each DICOM file is decoded within a single frame, then one frame is
                        // yielded.
                        LoadDicomFile(files[i],textures,compress);
                        yield return 0;
                    }
                    loadingScreenText.text = "Loading Image "+i +" / " + files.Length;

                }
            }
            float timeout = 0;
            // Waits on ctDataManager's loaded set, not on the textures argument: until it holds at
            // least files.Length - 1 textures, or until 10 seconds of frame time pass. Only then
            // is the loading screen hidden.
            while((ctDataManager.Instance().loadedSet.sliceTextures.Count < (files.Length-1))&timeout<10)
            {
                timeout +=Time.deltaTime;
                yield return null;
            }

			loadingFolder = false;
            loadingScreen.SetActive(false);
        }

    }

    IEnumerator checkForCompletion(int numFiles)
    {
         while((ctDataManager.Instance().loadedSet.sliceTextures.Count < numFiles-1))
         {
             yield return null;
         }
         loadingFolder = false;
        
    }

    IEnumerator loadTexture(string file, List<Texture2D> textures,bool compress)
    {
        WWW www = new WWW(file);
        yield return www;
        textures.Add(www.texture);
        // Compress(false) uses the faster, lower-quality compression mode.
        textures[textures.Count-1].Compress(false);
    }

    public void LoadDicomFile(string filepath, List<Texture2D> textures,bool compress)
    {
        // If the file or its dataset is missing, or pixel data cannot be created, it logs an error
        // and returns without adding a texture. Otherwise it renders the image, compresses it and
        // appends it to textures.
        DicomFile dicom = DicomFile.Open(filepath);
        if((dicom == null)||(dicom.Dataset == null)) 
        {
            Debug.LogError("Error loading Dicom file");
            return;
        }
        DicomPixelData pixelData = DicomPixelData.Create(dicom.Dataset);
        if (pixelData == null)
        {
            Debug.LogError("Error loading Dicom file");
            return;
        }

        DicomImage img = new DicomImage(dicom.Dataset);
        Texture2D view = img.RenderImage().AsTexture2D();
        view.Compress(false);
        textures.Add(view);
    }
}
