/*
 * Copies files into a writable location: CopyFile is a coroutine that reads a file under
 * StreamingAssets through WWW and writes its bytes to a destination path, creating the destination
 * directory first. CopyFileOne copies between ordinary file paths and reports success as a bool.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;

public class FileHelper
{
    public static IEnumerator CopyFile(string srcFile, string destFile)
    {
        if (string.IsNullOrEmpty(srcFile) || string.IsNullOrEmpty(destFile))
        {
            yield break;
        }

        // The old destination is deleted before the read, so if the read later fails or returns no
        // bytes, no destination file is left.
        if (File.Exists(destFile))
        {
            File.Delete(destFile);
        }

        TryCreateDirectory(destFile);
        string srcFilePath = Application.streamingAssetsPath + "/" + srcFile;
        WWW www = new WWW(srcFilePath);
        // Yielding the WWW object suspends the coroutine until the read finishes; callers must run
        // CopyFile with StartCoroutine.
        yield return www;
        if ((www.error != null) || (www.bytes.Length < 1))
        {
            www.Dispose();
            yield break;
        }

        byte[] bs = www.bytes;
        www.Dispose();
        // Write errors are logged but not rethrown, so the caller cannot tell from the coroutine
        // whether the file was written.
        try
        {
            using (FileStream fs = new FileStream(destFile, FileMode.Create, FileAccess.Write))
            {
                fs.Write(bs, 0, bs.Length);
                fs.Close();
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.ToString());
        }
    }

    static void TryCreateDirectory(string filePath)
    {
        string dir = GetDirectory(filePath);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }

    /// <summary>
    /// Splits only on '/'. A path whose last slash is at position 0, such as "/a.bin", or that has
    /// no slash gives an empty string, so TryCreateDirectory creates nothing.
    /// </summary>
    static string GetDirectory(string filePath)
    {
        int delimterPos = filePath.LastIndexOf('/');
        if (delimterPos > 0)
        {
            return filePath.Substring(0, delimterPos);
        }
        return string.Empty;
    }

    /// <summary>
    /// Overwrites an existing destination and returns false, with a warning, when the copy throws.
    /// Directory creation happens outside the try, so its exceptions reach the caller.
    /// </summary>
    static bool CopyFileOne(string srcPath, string destFile)
    {
        FileInfo info = new FileInfo(srcPath);
        FileInfo destInfo = new FileInfo(destFile);
        if (!Directory.Exists(destInfo.DirectoryName))
        {
            Directory.CreateDirectory(destInfo.DirectoryName);
        }
        try
        {            
            info.CopyTo(destFile, true);
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning(ex.ToString());
            return false;
        }
        return true;
    }
}
