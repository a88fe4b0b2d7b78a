/*
 * Floats a fairy along a figure-eight path and pulses its backlight's scale, with speeds driven by
 * the fairy's MP share. SetInfo must supply the backlight, slot and element before Start, because
 * initialize reads the backlight's scale and the element's speed. Each Update calls check, which
 * recomputes pause, so SetPause and SetContinus hold only until the next frame.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleGUI_FairyFloating : MonoBehaviour
{
    public BattleController mBattleContorl;
    public bool pause;
    public GameObject fairy_backlight;
    public int fairy_SlotID;
    public Vector2 amplitude;
    public Vector2 movement;
    public bool way;
    public float loopTime;
    public float timerScale;
    public int n_PI;
    private int atkElement;
    private float[] speed;
    public Vector3 oScale_backlight;
    public float amplitude_breath;
    public float movement_breath;
    public float loopTime_breath;
    public float timerScale_breath;

    public BattleGUI_FairyFloating()
    {
        amplitude = new Vector2(10, 10);
        movement = new Vector2(0, 0);
        timerScale = 1.5f;
        n_PI = 1;
        // Indexed by atkElement, so the element must be 0 to 6.
        speed = new float[] { 1f, 1.6f, 1.4f, 1f, 1.8f, 2.0f, 1.2f };
        amplitude_breath = 0.05f;
        timerScale_breath = 1f;
    }

    public virtual new void Start()
    {
        mBattleContorl = GameObject.Find("BattleSystem").GetComponent<BattleController>();
        initialize();
    }

    public virtual new void Update()
    {
        check();
        if (!pause)
        {
            loopTime += Time.deltaTime * timerScale;
            // The way flag swaps which axis runs at double frequency.
            movement.x = amplitude.x * Mathf.Sin(loopTime * (way ? 2 : 1));
            movement.y = amplitude.y * Mathf.Sin(loopTime * (way ? 1 : 2));
            gameObject.transform.localPosition = movement;
            // After n_PI full cycles, it draws new values: 1 to 4 cycles, x amplitude 10 to 19 and
            // y amplitude 7 to 13.
            if (loopTime >= (2 * n_PI * Mathf.PI))
            {
                loopTime = 0;
                n_PI = UnityEngine.Random.Range(1, 5);
                timerScale = speed[atkElement] * getFairyVigor();
                amplitude = new Vector2(UnityEngine.Random.Range(10, 20), UnityEngine.Random.Range(7, 14));
                way = UnityEngine.Random.value > 0.5f;
            }
            loopTime_breath += Time.deltaTime * timerScale_breath;
            // With a breath rate of 3, the scale swings 1 ± 0.075.
            movement_breath = 1 + (amplitude_breath * timerScale_breath * 0.5f) * Mathf.Sin(loopTime_breath);
            fairy_backlight.transform.localScale = oScale_backlight * movement_breath;
            if (loopTime_breath >= (2 * Mathf.PI))
            {
                loopTime_breath = 0;
                // Vigor lies in 0.5 to 1, so the breath rate runs from 3 to 6 and is faster at low
                // MP.
                timerScale_breath = getFairyVigor() == 0 ? 3 : 3 / getFairyVigor();
            }
        }
    }

    public virtual void initialize()
    {
        timerScale = speed[atkElement] * getFairyVigor();
        amplitude = new Vector2(UnityEngine.Random.Range(5, 10), UnityEngine.Random.Range(3, 7));
        timerScale_breath = getFairyVigor() == 0 ? 3 : 3 / getFairyVigor();
        oScale_backlight = fairy_backlight.transform.localScale;
    }

    public virtual float getFairyVigor()
    {
        float mpPercent = mBattleContorl.playerScript.GetFairy_MpPercent(fairy_SlotID);
        // Lerp clamps the MP share, so empty MP gives 0.5, half gives 0.75 and full gives 1.
        return Mathf.Lerp(0.5f, 1, mpPercent);
    }

    public virtual void SetInfo(GameObject _gameObject, int _slot, int _element)
    {
        fairy_backlight = _gameObject;
        fairy_SlotID = _slot;
        atkElement = _element;
    }

    public virtual void check()
    {
        pause = mBattleContorl.mainBallteStep == battleStep.finish_display || mBattleContorl.mainBallteStep == battleStep.escape;
    }

    public virtual void SetPause()
    {
        pause = true;
    }

    public virtual void SetContinus()
    {
        pause = false;
    }
}
