/*
 * An empty component: Start and Update do nothing, and it holds no state.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleGUI_FairyComboCutInManager : MonoBehaviour
{
    public BattleGUI_FairyComboCutInManager()
    {
    }

    public virtual new void Start()
    {
    }

    public virtual new void Update()
    {
    }
}
