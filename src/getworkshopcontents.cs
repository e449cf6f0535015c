/*
 * Copies the player's subscribed Steam Workshop items into folders under the documents directory
 * at start. An installed item with a top-level .atcs file counts as a shader and its whole folder
 * is copied into customshaders; otherwise a top-level .at file copies just that level file into
 * customlevels. Each subfolder is named after the first matching file, and files already present
 * are left in place.
 */
using UnityEngine;
using Steamworks;
using System.IO;

public class getworkshopcontents : MonoBehaviour {
	
	private string customshaderspath;
	private string customlevelspath;
	
	void Start()
	{
		
		customlevelspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customlevels";
		customshaderspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders";
		
		// Sized to the subscription count so GetSubscribedItems fills every slot.
		PublishedFileId_t[] nPublishedFileIds = new PublishedFileId_t[SteamUGC.GetNumSubscribedItems()];
		SteamUGC.GetSubscribedItems (nPublishedFileIds, (uint)nPublishedFileIds.Length);
		
		ulong punSizeOnDisk;
		string szFolder;
		uint punTimeStamp;
		
		for (int id = 0; id < nPublishedFileIds.Length; id++) {
			// 1024 is the buffer size for the returned folder path; items not installed are
			// skipped.
			if(SteamUGC.GetItemInstallInfo (nPublishedFileIds[id], out punSizeOnDisk, out szFolder, 1024, out punTimeStamp)){
				Debug.Log(szFolder);
				// The top-level check decides the kind; the recursive search that follows picks
				// the file that names the folder.
				if( Directory.GetFiles(szFolder , "*.atcs").Length > 0){
					string[] getshader = Directory.GetFiles(szFolder , "*.atcs", SearchOption.AllDirectories);
					
					Directory.CreateDirectory(customshaderspath + "\\" + Path.GetFileNameWithoutExtension(getshader[0]) + "\\");
					DirectoryCopy(szFolder, customshaderspath + "\\" + Path.GetFileNameWithoutExtension(getshader[0]) + "\\", true);
					Debug.Log("custom shader copied");
				}
				
				else if( Directory.GetFiles(szFolder , "*.at").Length > 0){
					string[] getlevel = Directory.GetFiles(szFolder , "*.at", SearchOption.AllDirectories);
					Debug.Log(getlevel[0]);
					Directory.CreateDirectory(customlevelspath + "\\" + Path.GetFileNameWithoutExtension(getlevel[0]) + "\\");
					
					if(!File.Exists(customlevelspath + "\\" + Path.GetFileNameWithoutExtension(getlevel[0]) + "\\" + Path.GetFileName(getlevel[0]))){
						// Copies from the item root by file name, and only when the target does
						// not exist yet.
						File.Copy(szFolder + "\\" + Path.GetFileName (getlevel[0]), customlevelspath + "\\" + Path.GetFileNameWithoutExtension(getlevel[0]) + "\\" + Path.GetFileName (getlevel[0]));
					}
					
					Debug.Log("custom level copied");
				}
				
				
				
			}
		}
		
		
	}
	/// <summary>
	/// Recursively copies a folder tree, creating destinations as needed and skipping files that
	/// already exist; throws if the source is missing.
	/// </summary>
	private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
	{
		
		DirectoryInfo dir = new DirectoryInfo(sourceDirName);
		
		if (!dir.Exists)
		{
			throw new DirectoryNotFoundException(
				"Source directory does not exist or could not be found: "
				+ sourceDirName);
		}
		
		// Get the subdirectories for the specified directory.
		DirectoryInfo[] dirs = dir.GetDirectories();
		
		// If the destination directory doesn't exist, create it.
		if (!Directory.Exists(destDirName))
		{
			Directory.CreateDirectory(destDirName);
		}
		
		// Get the files in the directory and copy them to the new location.
		FileInfo[] files = dir.GetFiles();
		foreach (FileInfo file in files)
		{
			string temppath = Path.Combine(destDirName, file.Name);
			if(!File.Exists(temppath)){
				file.CopyTo(temppath, false);
			}
		}
		
		// If copying subdirectories, copy them and their contents to new location.
		if (copySubDirs)
		{
			foreach (DirectoryInfo subdir in dirs)
			{
				string temppath = System.IO.Path.Combine(destDirName, subdir.Name);
				DirectoryCopy(subdir.FullName, temppath, copySubDirs);
			}
		}
	}
}
