using System;
using UnityEngine;

[Serializable]
public partial class BattleGUI_Controller : MonoBehaviour
{
}
