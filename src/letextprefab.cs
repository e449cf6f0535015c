/*
 * Holds the text a placed text object carries; letextprefabmanager sets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class letextprefab : MonoBehaviour
{

    public string text;

}
