/*
 * Acts as a gate scene for Android expansion files. On start it either asks GooglePlayDownloader
 * to fetch the main OBB or, when no main OBB path is reported, loads LaunchGame straight away.
 * After that it polls every frame and loads LaunchGame as soon as the main OBB file exists on
 * disk.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class DownloadObb : MonoBehaviour
{
	void Start () 
    {
        // Off Android nothing is requested here; when the expansion path is empty, no fetch starts
        // and no scene is loaded from Start.
        if (!GooglePlayDownloader.RunningOnAndroid())
            return;

        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (!string.IsNullOrEmpty(expPath))
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if (!string.IsNullOrEmpty(mainPath))
            {
                GooglePlayDownloader.FetchOBB();
            }
            else
            {
                SceneManager.LoadScene("LaunchGame");
            }
        }
	}

    void Update()
    {
        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (!string.IsNullOrEmpty(expPath))
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            // Checked every frame, so the scene switch happens on the first frame the file is
            // present.
            if (!string.IsNullOrEmpty(mainPath)&&File.Exists(mainPath))
            {
                SceneManager.LoadScene("LaunchGame");
            }
        }
    }
}
