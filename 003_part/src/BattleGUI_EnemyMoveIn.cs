/*
 * Plays a short lunge on an enemy. Its position eases a little toward a target, taken as
 * "gui_player"'s local position minus the start, while its scale grows. Both then return, and the
 * component removes itself.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleGUI_EnemyMoveIn : MonoBehaviour
{
    public Vector3 original_Position;
    public Vector3 finish_Position;
    public Vector3 original_Scale;
    public Vector3 v3Lerp;
    public float floatLerp;
    public float timer;
    public bool in_out;

    public BattleGUI_EnemyMoveIn()
    {
    }

    public void Start()
    {
        original_Position = gameObject.transform.localPosition;
        finish_Position = GameObject.Find("gui_player").transform.localPosition - original_Position;
        original_Scale = gameObject.transform.localScale;
    }

    public void Update()
    {
        v3Lerp = Vector3.Lerp(original_Position, finish_Position, timer * 0.05f);
        gameObject.transform.localPosition = v3Lerp;
        floatLerp = Mathf.Lerp(1, 1.25f, timer * 0.5f);
        gameObject.transform.localScale = original_Scale * floatLerp;
        // The timer climbs at 8 per second to just past 1, then falls below 0. At 1, the enemy is
        // 5% of the way to finish_Position at 1.125 times its original scale. Destroy(this)
        // removes only this component.
        if (!in_out) if (timer <= 1) timer += Time.deltaTime * 8; else in_out = true;
        else if (timer >= 0) timer -= Time.deltaTime * 8; else Destroy(this);
    }

}
