/*
 * Lists custom shader files (.atcs) from the documents folder in a dropdown after a fixed standard
 * entry, and on selection tells the Manager's shaderlab to load the chosen shader, unlocking an
 * achievement for custom ones.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Fills a dropdown with custom shaders found under the documents folder.
/// </summary>
public class getandloadshader : MonoBehaviour {

	public Dropdown d_shaders;
	private List<string> shaders = new List<string>();
	private string customshaderspath;
	private string[] paths;
	


	// Use this for initialization
	void Start () {
		// Fixed entry at index 0, so dropdown index n maps to paths[n - 1].
		shaders.Add("Standard Shader");
		customshaderspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders";
		string[] listPath = System.IO.Directory.GetFiles(customshaderspath, "*.atcs", SearchOption.AllDirectories);
		int i = 0;
		// With no files found, no options are added here and paths stays unassigned.
		if (listPath.Length > 0) {
			paths = new string[listPath.Length];
			foreach(string searchFiles in listPath)
			{
				shaders.Add(Path.GetFileNameWithoutExtension(searchFiles));
				paths[i] = searchFiles;
				i ++;
				Debug.Log("shader exists: " + searchFiles );
			}
			d_shaders.AddOptions (shaders);
		} else
			Debug.Log ("no shader found.");
	}

	public void loadshader(){
		if(d_shaders.value == 0){
			GameObject.Find("Manager").GetComponent<shaderlab>().loadstandardshader();
			Debug.Log("standard shader");
		}
		else{
			// Passes the option text as the shader name, plus its file path.
			GameObject.Find("Manager").GetComponent<shaderlab>().loadshader(d_shaders.options[d_shaders.value].text, paths[d_shaders.value - 1]);
			GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_USE_A_CUSTOM_SHADER");
		}
	}
}
