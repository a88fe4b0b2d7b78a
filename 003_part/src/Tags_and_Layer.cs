/*
 * Erases every saved PlayerPrefs entry whenever this component wakes.
 */
using UnityEngine;

[System.Serializable]
public class Tags_and_Layer : MonoBehaviour
{
    public void Awake()
    {
        PlayerPrefs.DeleteAll();
    }
}
