/*
 * Turns battle outcomes into staged, timed feedback as coroutines on this partial MonoBehaviour:
 * particles, sprite flashes, shakes, floating text and cut-ins, plus the stat changes each effect
 * carries. Most sequences follow the same order: a message, the enemy sliding in, a particle, a
 * half-second pause, a flash, then the stat change and a result message. Player and enemy state
 * are read and written through mBattleContorl.playerScript and enemyScript, and buff icons through
 * buffManager. Callers must yield on these coroutines to keep ordering. EnemyAction_Nian is the
 * entry point for that enemy's turn, and it ends by raising the display-finished flag through
 * enemyPhaseEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BattleGUI_Controller : MonoBehaviour
{
    /// <summary>
    /// The enemy slides in and plays its particle before the player sprite flashes; the anger
    /// change is applied after the flash, and AngerCrystalManager then refreshes the crystal
    /// display for the new value.
    /// </summary>
    public IEnumerator eJingleBells()
    {

        yield return StartCoroutine(Add_BattleGUIMessage("金勾臂!", 4));
        yield return StartCoroutine(enemyMoveIn());
        BattleParticleManager.EnemyXmas_JingleBells();
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));
        mBattleContorl.playerScript.SetPlayerAnger_Xmas();
        AngerCrystalManager();
        yield return StartCoroutine(Add_BattleGUIMessage("同步率下降", 0, getTextColor("red")));
    }

    // Nian's actions
    public virtual IEnumerator EnemyAction_Nian( int _hpRevet, int _poisonDamage, int _turn )
    {

        // Regeneration and poison for the enemy are resolved before the turn's skill, so they
        // display first.
        yield return StartCoroutine(enemyAction_BeforeAtk(_hpRevet, _poisonDamage));

        // Turn values 1 to 7 pick a skill. Any other value runs no skill, but the phase still ends
        // below.
        switch (_turn)
        {

            case 1:
                yield return StartCoroutine(NianSkill_1());
                break;
            case 2:
                yield return StartCoroutine(NianSkill_2());
                break;
            case 3:
                yield return StartCoroutine(NianSkill_3());
                break;
            case 4:
                yield return StartCoroutine(NianSkill_4());
                break;
            case 5:
                yield return StartCoroutine(NianSkill_5());
                break;
            case 6:
                yield return StartCoroutine(NianSkill_6());
                break;
            case 7:
                yield return StartCoroutine(NianSleep());
                break;

        }

        // Runs after whichever branch was taken, so the battle controller is told the enemy
        // display is done even when no skill matched.
        enemyPhaseEnd();

    }

    public virtual IEnumerator NianSkill_1()
    {

        yield return StartCoroutine(Add_BattleGUIMessage("新年快樂!", 4));
        yield return StartCoroutine(enemyMoveIn());
        BattleParticleManager.EnemyNewYear_1();
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));
        // The heal equals the player's full max HP, and that same number is what the green message
        // shows.
        int _hpRevet = mBattleContorl.playerScript.GetPlayer_HpMax();
        mBattleContorl.playerScript.SetPlayerHp_Add(_hpRevet);

        // Anger is reset before the crystals are redrawn, so the display shows the emptied gauge.
        mBattleContorl.playerScript.SetPlayerAnger_Zero();
        AngerCrystalManager();

        yield return StartCoroutine(Add_BattleGUIMessage_Green(_hpRevet.ToString(), 0));

    }

    public virtual IEnumerator NianSkill_2()
    {

        yield return StartCoroutine(Add_BattleGUIMessage("恭喜發財!", 4));
        yield return StartCoroutine(enemyMoveIn());
        BattleParticleManager.EnemyNewYear_2();
        yield return new WaitForSeconds(0.5f);        
        yield return StartCoroutine(flash(0));
        // Both sides heal half their max, truncated by the int cast: a max of 155 gives 77. Only
        // the player's amount is displayed.
        int _pHpRevet = (int)(mBattleContorl.playerScript.GetPlayer_HpMax() * 0.5f);
        int _eHpRevet = (int)(mBattleContorl.enemyScript.getEnemy_HpMax() * 0.5f);
        mBattleContorl.playerScript.SetPlayerHp_Add(_pHpRevet);
        mBattleContorl.enemyScript.SetEnemyHp_Add(_eHpRevet);
        yield return StartCoroutine(Add_BattleGUIMessage_Green(_pHpRevet.ToString(), 0));

    }

    public virtual IEnumerator NianSkill_3()
    {

        yield return StartCoroutine(Add_BattleGUIMessage("紅包拿來!", 4));
        yield return StartCoroutine(enemyMoveIn());
        BattleParticleManager.EnemyNewYear_3();
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));
        // The theft is 100 per player level, clamped between 1 and the player's money: level 3
        // with 1000 G takes 300, and level 3 with 250 G takes 250.
        int _G = Mathf.RoundToInt(Mathf.Clamp(100 * mBattleContorl.playerScript.GetPlayer_Lv(), 1, mBattleContorl.playerScript.GetPlayer_Money()));
        // This red deduction text is started without yielding, so it runs alongside the awaited
        // message on the next line.
        this.StartCoroutine(Add_BattleGUIMessage("- " + _G.ToString() + " G", 0, getTextColor("red")));
        yield return StartCoroutine(Add_BattleGUIMessage(_G.ToString() + " G", 4));
        // The stolen amount is handed to the player script only after both messages have started.
        mBattleContorl.playerScript.SetNianStealed_G(_G);

    }

    public virtual IEnumerator NianSkill_4()
    {

        yield return StartCoroutine(Add_BattleGUIMessage("年年有餘!", 4));
        yield return StartCoroutine(enemyMoveIn());
        BattleParticleManager.EnemyNewYear_4();
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));
        // The deduction is current HP minus one, so the player is left at 1 HP: at 80 HP, 79 is
        // deducted and shown.
        int _hp = mBattleContorl.playerScript.GetPlayer_Hp() - 1;
        mBattleContorl.playerScript.SetPlayerHp_Deduct(_hp);
        yield return StartCoroutine(Add_BattleGUIMessage(_hp.ToString(), 0, getTextColor("red")));

    }

    public virtual IEnumerator NianSkill_5()
    {

        // Unlike the other skills, there is no enemyMoveIn here.
        yield return StartCoroutine(Add_BattleGUIMessage("歲歲平安!", 4));

        // create sleep prefab.
        GameObject temp = BattleParticleManager.Enemy_Sleep();

        // The sleep effect object is created before the wait so it is already visible during the
        // flash.
        yield return new WaitForSeconds(0.5f);
        // flash treats any non-zero type as the enemy, so 4 flashes the enemy sprite.
        yield return StartCoroutine(flash(4));

        // The enemy script both marks itself asleep and keeps the sleep object, so it can remove
        // the visual when sleep ends.
        mBattleContorl.enemyScript.SetSleep(true);
        mBattleContorl.enemyScript.AddSleepObject(temp);

    }

    public virtual IEnumerator NianSkill_6()
    {

        // Apart from its message, this repeats NianSkill_3: same particle, same clamped theft and
        // same two messages.
        yield return StartCoroutine(Add_BattleGUIMessage("死要錢!", 4));
        
        yield return StartCoroutine(enemyMoveIn());
        BattleParticleManager.EnemyNewYear_3();
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));
        int _G = Mathf.RoundToInt(Mathf.Clamp(100 * mBattleContorl.playerScript.GetPlayer_Lv(), 1, mBattleContorl.playerScript.GetPlayer_Money()));
        this.StartCoroutine(Add_BattleGUIMessage("- " + _G.ToString() + " G", 0, getTextColor("red")));
        yield return StartCoroutine(Add_BattleGUIMessage(_G.ToString() + " G", 4));
        mBattleContorl.playerScript.SetNianStealed_G(_G);

    }

    public virtual IEnumerator NianSleep()
    {

        // Heals 5% of max HP, truncated. A max of 1000 gives 50; a max below 20 gives 0, which
        // skips the visual in HpRevertEffect, though the add below still runs.
        int _hpRevet = (int)(mBattleContorl.enemyScript.getEnemy_HpMax() * 0.05f);
        yield return StartCoroutine(HpRevertEffect(_hpRevet, 4, 0));
        yield return new WaitForSeconds(0.5f);
        // The HP is applied only after the visual and the extra half-second, so the bar changes
        // once the effect has finished.
        mBattleContorl.enemyScript.SetEnemyHp_Add(_hpRevet);

    }

    /// <summary>
    /// Empty hook called at the start of every enemy turn. Subclasses can override it to add
    /// per-enemy behaviour before regeneration and poison.
    /// </summary>
    public virtual void enemyTurnStart()
    {
    }

    public virtual IEnumerator enemyAction_BeforeAtk(int _hpRevet, int _poisonDamage)
    {

        enemyTurnStart();

        // A short pause so the turn does not start on the same frame the player's action ended.
        yield return new WaitForSeconds(0.25f);

        if (_hpRevet > 0)
        {

            // HpRevertEffect only plays visuals, so the HP is added separately right after it and
            // then shown in green.
            yield return StartCoroutine(HpRevertEffect(_hpRevet, 4, 0));
            mBattleContorl.enemyScript.SetEnemyHp_Add(_hpRevet);
            yield return StartCoroutine(Add_BattleGUIMessage_Green(_hpRevet.ToString(), 4));

        }

        // Called even when the damage is zero; poisonEffect checks for zero itself.
        yield return StartCoroutine(poisonEffect(_poisonDamage, 4));

    }

    /// <summary>
    /// Drives one enemy attack on the player. _show selects the attack effect, _hit chooses between
    /// a hit and a miss, and _critical is passed on to both the effect and the hit reaction.
    /// </summary>
    public virtual IEnumerator enemyAction_Atk(int _show, bool _hit, bool _critical )
    {

        yield return StartCoroutine(enemyMoveIn());
        yield return StartCoroutine(enemyAttackEffect(_show, _critical));

        if (_hit)
        {

            // On a hit, the player sprite flashes before atk_Hit shakes it and raises anger.
            yield return StartCoroutine(flash(0));
            yield return StartCoroutine(atk_Hit(_critical, 0));

        }
        else
        {

            yield return StartCoroutine(atk_Miss(0));

        }

    }

    /// <summary>
    /// Same as a hit in enemyAction_Atk, but it always hits and uses the twin attack effect. The
    /// two damage numbers are applied separately by hpDamage_Twins.
    /// </summary>
    public virtual IEnumerator enemyAction_Atk_Twins(int _show, bool _critical)
    {

        yield return StartCoroutine(enemyMoveIn());
        yield return StartCoroutine(enemyAttackEffect_Twins(_show, _critical));
        yield return StartCoroutine(flash(0));
        yield return StartCoroutine(atk_Hit(_critical, 0));

    }

    public virtual void enemyPhaseEnd()
    {

        // Sets the controller's "eAtkDisplayFinish" flag and the local eADFinish together, so
        // checks on either side see the display as done.
        mBattleContorl.SetBoolean("eAtkDisplayFinish", true);
        eADFinish = true;

    }

    public virtual IEnumerator Resurrect()
    {

        GameObject _effectObject = BattleParticleManager.PlayerResurrect();
        // The gray plane is parented under the resurrection effect, so Unity destroys it along
        // with that object.
        createGUI_Plane("grayPlane", (guiLayer)18, Vector2.zero, (guiTable)1, 97, 20).transform.parent = _effectObject.transform;
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(flash(0));

        while (_effectObject != null) yield return null;

    }

    public virtual void FairyMpRevertEffect(bool[] _bool)
    {
        // Only forwards the per-slot flags to the particle manager. No MP value is changed here.
        BattleParticleManager.FairyMpRevert(_bool);
    }

    public virtual IEnumerator fairyCombine( pMotion _motion )
    {
        // Maps each combine type to a cut-in. The twin commands 3, 6 and 5 pick the fairy slot
        // pair in fairyComboCutIn_Two. Any other combine type shows no cut-in.
        combine type =_motion.combine_Type;
        if (type == combine.Combine_TwinsH) yield return StartCoroutine(fairyComboCutIn_Two(3, _motion.show));
            else if (type == combine.Combine_TwinsR) yield return StartCoroutine(fairyComboCutIn_Two(6, _motion.show));
            else if (type == combine.Combine_TwinsL) yield return StartCoroutine(fairyComboCutIn_Two(5, _motion.show));
            else if (type == combine.Combine_Three) yield return StartCoroutine(fairyComboCutIn_Three(_motion.show));       
    }

    // New Combo CutIn
    private void addAudio(GameObject _parentobject, string _clipName)
    {
        // The AudioSource is added only once per object. A source added here is stopped at once,
        // before its clip is set.
        if (_parentobject.GetComponent(typeof(AudioSource)) == null)
        {
            _parentobject.AddComponent (typeof(AudioSource));
            _parentobject.audio.Stop();
        }
        // Loads the clip from Resources on every call and replaces any clip already playing on
        // that source.
        _parentobject.audio.clip = Resources.Load("Audio/BattleSoundEffect/" + _clipName, typeof(AudioClip)) as AudioClip;
        _parentobject.audio.Play();
    }

    /// <summary>
    /// Play the cutin of fairy combo
    /// </summary>
    /// <param name="_command">The command of fairy motion</param>
    /// <param name="_id">Current skill ID</param>
    /// <returns>coroutine for play the animation of battlefairy_combo</returns>
    public virtual IEnumerator fairyComboCutIn_Two(byte _command, int _id)
    {
        // Each slot's attack element indexes path_fairyComboElement, so every element value must
        // be a valid index into that array.
        elements[] _fairyAtkElement = mBattleContorl.playerScript.GetFairy_AtkElement();
        int _slot_L = 0;
        int _slot_R = 0;
        // The binary bits of each command match the two slots it picks: 3 = 011 picks slots 0 and
        // 1, 6 = 110 picks 1 and 2, and 5 = 101 picks 2 and 0. Any other command leaves both slots
        // at 0.
        switch (_command)
        {
            case 3:  // L&C
                _slot_L = 0;
                _slot_R = 1;
                break;
            case 6:  // C&R
                _slot_L = 1;
                _slot_R = 2;
                break;
            case 5:  // R&L
                _slot_L = 2;
                _slot_R = 0;
                break;
        }
        // The left strip enters from lower left, stops at x = -320 and leaves at upper right. The
        // right strip mirrors it, and each fairy travels the reverse of its strip's exit path into
        // the same center.
        Vector2 _posStart_L = new Vector2(-936, -1066);
        Vector2 _posCenter_L = new Vector2(-320, 0);
        Vector2 _posFinish_L = new Vector2(296, 1066);
        Vector2 _posStart_R = new Vector2(936, 1066);
        Vector2 _posCenter_R = new Vector2(320, 0);
        Vector2 _posFinish_R = new Vector2(-296, -1066);
        float _timer1 = 0.4f;
        float _timer2 = 0.5f;
        reAdjustTextureData(gui_Fcombo[1], (guiTable)5, _id, 35, new Vector2(0, -200));
        changeTexture(gui_Fcombo[2], path_fairyComboElement[(int)_fairyAtkElement[_slot_L]]);
        changeTexture(gui_Fcombo[3], path_fairyComboElement[(int)_fairyAtkElement[_slot_R]]);
        // Flow components are added for the cut-in and destroyed at its end; the right one flows
        // in the opposite direction.
        BattleGUI_MaterialFlow _L = gui_Fcombo[2].AddComponent (typeof(BattleGUI_MaterialFlow)) as BattleGUI_MaterialFlow;
        BattleGUI_MaterialFlow _R = gui_Fcombo[3].AddComponent (typeof(BattleGUI_MaterialFlow)) as BattleGUI_MaterialFlow;
        _R.SetDirection (true);
        // All intro moves share the 0.4 s timer so the banner, skill label, strips and fairies
        // arrive together.
        gui_Move(gui_Fcombo[0], new Vector2(-1060, -200), new Vector2(0, -200), _timer1);
        gui_MoveInOut(gui_Fcombo[1], 2f, 1f, _timer1);
        gui_Move(gui_Fcombo[2], _posStart_L, _posCenter_L, _timer1);
        gui_Move(gui_Fcombo[3], _posStart_R, _posCenter_R, _timer1);
        gui_Move(gui_Fairy[_slot_L], _posFinish_L, _posCenter_L, _timer1);
        gui_Move(gui_Fairy[_slot_R], _posFinish_R, _posCenter_R, _timer1);
        // Clippers are created once and cached in gui_Fairy_Cliper slots 0 and 1, then reused on
        // every later twin cut-in.
        if (gui_Fairy_Cliper[0] == null) gui_Fairy_Cliper[0] = addClipper(new Vector3(-320, 0, 0), new Vector3(1100, 560, 0), 60);
        if (gui_Fairy_Cliper[1] == null) gui_Fairy_Cliper[1] = addClipper(new Vector3(320, 0, 0), new Vector3(1100, 560, 0), 60);
        (gui_Fairy[_slot_L].AddComponent (typeof(clipper_forFairyTexture)) as clipper_forFairyTexture).SetInfo (gui_Fairy_Cliper[0], 0);
        (gui_Fairy[_slot_R].AddComponent (typeof(clipper_forFairyTexture)) as clipper_forFairyTexture).SetInfo (gui_Fairy_Cliper[1], 1);
        addAudio(gui_Fcombo[0], "comboShow");

        // Holds the assembled cut-in: 0.4 s for the intro, then 0.5 s on screen.
        yield return new WaitForSeconds(0.9f);

        // The outro runs for 0.5 s: strips continue to their exit corners while the fairies grow
        // and fade out.
        gui_Move(gui_Fcombo[2], _posCenter_L, _posFinish_L, _timer2);
        gui_Move(gui_Fcombo[3], _posCenter_R, _posFinish_R, _timer2);
        gui_MoveInOut(gui_Fairy[_slot_L], 1f, 5f, _timer2);
        gui_MoveInOut(gui_Fairy[_slot_R], 1f, 5f, _timer2);
        gui_FadeInOut(gui_Fairy[_slot_L], 1f, 0, _timer2);
        gui_FadeInOut(gui_Fairy[_slot_R], 1f, 0, _timer2);
        gui_FadeInOut(gui_Fcombo[0], 1f, 0, _timer2);
        gui_MoveInOut(gui_Fcombo[1], 1f, 3f, _timer2);
        gui_FadeInOut(gui_Fcombo[1], 1f, 0, _timer2);
        // Waits 0.1 s longer than the outro so every tween has finished before recoverCombo runs.
        yield return new WaitForSeconds(0.6f);

        // recoverCombo runs before the flow components are destroyed.
        recoverCombo();
        Destroy(_L);
        Destroy(_R);
    }

    public virtual IEnumerator fairyComboCutIn_Three(int _id)
    {
        elements[] _fairyAtkElement = mBattleContorl.playerScript.GetFairy_AtkElement();
        // Left and right strips rise from below and the center strip drops from above. Each fairy
        // enters from where its strip exits, at x = -320, 0 and 320.
        Vector2 _posStart_L = new Vector2(-320, -1070);
        Vector2 _posCenter_L = new Vector2(-320, 0);
        Vector2 _posFinish_L = new Vector2(-320, 1070);
        Vector2 _posStart_C = new Vector2(0, 1070);
        Vector2 _posCenter_C = new Vector2(0, 0);
        Vector2 _posFinish_C = new Vector2(0, -1070);
        Vector2 _posStart_R = new Vector2(320, -1070);
        Vector2 _posCenter_R = new Vector2(320, 0);
        Vector2 _posFinish_R = new Vector2(320, 1070);
        float _timer1 = 0.4f;
        float _timer2 = 0.5f;
        reAdjustTextureData(gui_Fcombo[1], (guiTable)5, _id, 35, new Vector2(0, -200));
        changeTexture(gui_Fcombo[4], path_fairyComboElement[(int)_fairyAtkElement[0]]);
        changeTexture(gui_Fcombo[5], path_fairyComboElement[(int)_fairyAtkElement[1]]);
        changeTexture(gui_Fcombo[6], path_fairyComboElement[(int)_fairyAtkElement[2]]);
        BattleGUI_MaterialFlow _L = gui_Fcombo[4].AddComponent(typeof(BattleGUI_MaterialFlow)) as BattleGUI_MaterialFlow;
        BattleGUI_MaterialFlow _C = gui_Fcombo[5].AddComponent(typeof(BattleGUI_MaterialFlow)) as BattleGUI_MaterialFlow;
        // Only the center strip's flow is reversed, so neighbouring strips scroll in opposite
        // directions.
        _C.SetDirection(true);
        BattleGUI_MaterialFlow _R = gui_Fcombo[6].AddComponent(typeof(BattleGUI_MaterialFlow)) as BattleGUI_MaterialFlow;
        gui_Move(gui_Fcombo[0], new Vector2(-1060, -200), new Vector2(0, -200), _timer1);
        gui_MoveInOut(gui_Fcombo[1], 2f, 1f, _timer1);
        gui_Move(gui_Fcombo[4], _posStart_L, _posCenter_L, _timer1);
        gui_Move(gui_Fcombo[5], _posStart_C, _posCenter_C, _timer1);
        gui_Move(gui_Fcombo[6], _posStart_R, _posCenter_R, _timer1);
        gui_Move(gui_Fairy[0], _posFinish_L, _posCenter_L, _timer1);
        gui_Move(gui_Fairy[1], _posFinish_C, _posCenter_C, _timer1);
        gui_Move(gui_Fairy[2], _posFinish_R, _posCenter_R, _timer1);
        // The three-way cut-in caches its own narrower clippers in slots 2 to 4, separate from the
        // twin ones.
        if (gui_Fairy_Cliper[2] == null) gui_Fairy_Cliper[2] = addClipper(new Vector3(-320, 0, 0), new Vector3(320, 640, 0), 0);

        if (gui_Fairy_Cliper[3] == null) gui_Fairy_Cliper[3] = addClipper(new Vector3(0, 0, 0), new Vector3(320, 640, 0), 0);
        if (gui_Fairy_Cliper[4] == null) gui_Fairy_Cliper[4] = addClipper(new Vector3(320, 0, 0), new Vector3(320, 640, 0), 0);
        (gui_Fairy[0].AddComponent(typeof(clipper_forFairyTexture)) as clipper_forFairyTexture).SetInfo(gui_Fairy_Cliper[2], 0);
        (gui_Fairy[1].AddComponent(typeof(clipper_forFairyTexture)) as clipper_forFairyTexture).SetInfo(gui_Fairy_Cliper[3], 1);
        (gui_Fairy[2].AddComponent(typeof(clipper_forFairyTexture)) as clipper_forFairyTexture).SetInfo(gui_Fairy_Cliper[4], 2);
        addAudio(gui_Fcombo[0], "comboShow");

        // Same timing as the twin cut-in: 0.4 s intro plus 0.5 s hold, then a 0.5 s outro with a
        // 0.6 s wait.
        yield return new WaitForSeconds(0.9f);

        gui_Move(gui_Fcombo[4], _posCenter_L, _posFinish_L, _timer2);
        gui_Move(gui_Fcombo[5], _posCenter_C, _posFinish_C, _timer2);
        gui_Move(gui_Fcombo[6], _posCenter_R, _posFinish_R, _timer2);
        gui_MoveInOut(gui_Fairy[0], 1f, 5f, _timer2);
        gui_MoveInOut(gui_Fairy[1], 1f, 5f, _timer2);
        gui_MoveInOut(gui_Fairy[2], 1f, 5f, _timer2);
        gui_FadeInOut(gui_Fairy[0], 1f, 0, _timer2);
        gui_FadeInOut(gui_Fairy[1], 1f, 0, _timer2);
        gui_FadeInOut(gui_Fairy[2], 1f, 0, _timer2);
        gui_FadeInOut(gui_Fcombo[0], 1f, 0, _timer2);
        gui_MoveInOut(gui_Fcombo[1], 1f, 3f, _timer2);
        gui_FadeInOut(gui_Fcombo[1], 1f, 0, _timer2);
        yield return new WaitForSeconds(0.6f);

        recoverCombo();
        Destroy(_L);
        Destroy(_C);
        Destroy(_R);
    }

    public virtual IEnumerator playerAtk_Up( pMotion _motion )
    {

        // The particle is chosen by the motion's show id and starts before the pause, so the flash
        // lands mid-effect.
        BattleParticleManager.PlayerAtkUp(_motion.show);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));

        yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pBuff_AtkUp"), 0));

        // The icon is added only while the rate still reads 1, before the new rate is set below. A
        // later cast after the rate has changed adds no second icon.
        if (mBattleContorl.playerScript.GetPlayer_AtkBuffRate() == 1) buffManager.AddBuff_Player(buff.Atk_Up);
        // Adjust to fairy motion
        combine _ctype = _motion.combine_Type;
        // TraHit, Assault and TraHit_a store the buff in the fairy slot. Every other combine type
        // stores it in the combine slot.
        if (_ctype == combine.TraHit || _ctype == combine.Assault || _ctype == combine.TraHit_a) mBattleContorl.playerScript.SetAtkBuff_Fairy(_motion.actionEffect);
        // combine motion
        else mBattleContorl.playerScript.SetAtkBuff_Combine(_motion.actionEffect);
    }

    public virtual IEnumerator playerDef_Up( pMotion _motion )
    {

        BattleParticleManager.PlayerDefUp(_motion.show);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));

        yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pBuff_DefUp"), 0));

        // Same rule as attack up: the defense icon is added only while the rate is 1, and the same
        // three combine types go to the fairy slot.
        if (mBattleContorl.playerScript.GetPlayer_DefBuffRate() == 1) buffManager.AddBuff_Player(buff.Def_Up);
        combine _ctype = _motion.combine_Type;
        if (_ctype == combine.TraHit || _ctype == combine.Assault || _ctype == combine.TraHit_a) mBattleContorl.playerScript.SetDefBuff_Fairy(_motion.actionEffect);
        else mBattleContorl.playerScript.SetDefBuff_Combine(_motion.actionEffect);

    }

    public virtual IEnumerator playerCri_Up( pMotion _motion )
    {

        BattleParticleManager.PlayerCriUp(_motion.show);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));

        yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pBuff_CriUp"), 0));

        // Same icon check and fairy or combine split as the attack and defense buffs, here for the
        // critical rate.
        if (mBattleContorl.playerScript.GetPlayer_CriBuffRate() == 1) buffManager.AddBuff_Player(buff.Cri_Up);

        combine _ctype = _motion.combine_Type;
        if (_ctype == combine.TraHit || _ctype == combine.Assault || _ctype == combine.TraHit_a) mBattleContorl.playerScript.SetCriBuff_Fairy(_motion.actionEffect);
        else mBattleContorl.playerScript.SetCriBuff_Combine(_motion.actionEffect);

    }

    public virtual IEnumerator playerAttackEffect(int _show, bool _anomalyAtkHit)
    {

        GameObject _effectObject = null;

        // The effect is placed at the enemy sprite's local position. The loop below waits until
        // the particle manager destroys it.
        _effectObject = BattleParticleManager.PlayerAttack(_show, _anomalyAtkHit, (Vector2)gui_Enemy.transform.localPosition);

        while (_effectObject != null) yield return null;

    }

    public virtual IEnumerator playerAnomaly_Remove(pMotion _motion)
    {

        BattleParticleManager.PlayerAnomalyRemove(_motion.show);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine( flash(0) );
        yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pReAnomaly"), 0));

        // The anomaly is cleared only after the effect and message, so the status change shows
        // once the animation has finished.
        mBattleContorl.playerScript.SetAnomaly_Remove();

    }

    public virtual IEnumerator playerAnomaly_Stone(float _anomaly)
    {
        // The float is truncated to whole turns: 2.7 gives 2. Any value below 1 applies nothing
        // and shows no message.
        int _turns_Stone = (int)_anomaly;

        if (_turns_Stone > 0)
        {

            yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("stoneAtk_Hit"), 4));
            // The enemy script stores the turn count and the buff manager adds the icon, so both
            // are set together.
            mBattleContorl.enemyScript.SetEnemy_Stone(_turns_Stone);
            buffManager.AddBuff_Enemy(buff.Anomaly_Stone);

        }
    }

    public virtual IEnumerator playerAnomaly_Poison(float _anomaly, float _percent)
    {

        // Truncated like the stone turns. _percent is passed through to the enemy script as given.
        int _turns_Poison = (int)_anomaly;

        if (_turns_Poison > 0)
        {

            yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("poisonAtk_Hit"), 4));
            mBattleContorl.enemyScript.SetEnemy_Poison(_turns_Poison, _percent);
            buffManager.AddBuff_Enemy(buff.Anomaly_Poison);

        }
    }

    public virtual IEnumerator playerAnomaly_Blindness(float _anomaly)
    {
        // Same truncation rule: only one full turn or more applies blindness and its icon.
        int _turns_Blindness = (int)_anomaly;

        if (_turns_Blindness > 0)
        {

            yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("blindnessAtk_Hit"), 4));
            mBattleContorl.enemyScript.SetEnemy_Blindness(_turns_Blindness);
            buffManager.AddBuff_Enemy(buff.Anomaly_Blind);

        }
    }

    public virtual IEnumerator hpDamage_Twins(int _damage, int _damage2)
    {

        // The first hit is deducted at once and its red text is started without yielding, so it
        // overlaps the second hit 0.45 s later.
        mBattleContorl.playerScript.SetPlayerHp_Deduct(_damage);

        this.StartCoroutine(Add_BattleGUIMessage(_damage.ToString(), 0, getTextColor("red")));

        yield return new WaitForSeconds(0.45f);

        mBattleContorl.playerScript.SetPlayerHp_Deduct(_damage2);

        yield return StartCoroutine(Add_BattleGUIMessage(_damage2.ToString(), 0, getTextColor("red")));

    }

    public virtual IEnumerator playerAnomaly_Item(int _show)
    {

        // Plays the same visuals and message as playerAnomaly_Remove but does not call
        // SetAnomaly_Remove itself.
        BattleParticleManager.PlayerAnomalyRemove(_show);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine( flash(0) );
        yield return StartCoroutine( Add_BattleGUIMessage( BattleString.GetString("pReAnomaly"), 0 ) );

    }

    public virtual IEnumerator playerHpAndAnomalyRevert_Item(int _hpRevet)
    {

        // Only visuals and the green number are shown here; the player's HP is not changed in this
        // method.
        BattleParticleManager.PlayerHpRevert(0);

        BattleParticleManager.PlayerAnomalyRemove(28);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(flash(0));
        yield return StartCoroutine(Add_BattleGUIMessage_Green(_hpRevet.ToString(), 0));

    }

    public virtual IEnumerator flash(int _type /* 0 - player , 1 - enemy */)
    {

        // Any _type other than 0 selects the enemy, so callers passing 4 get the enemy sprite.
        GameObject _gameObject = (_type == 0) ? gui_Player : gui_Enemy;
        Material _flash_Material = (_type == 0) ? gui_PlayerFlash : gui_EnemyFlash;

        // Swaps in the flash material for 0.1 s, then restores the stored normal material rather
        // than whatever material was set before.
        _gameObject.renderer.material = _flash_Material;

        yield return new WaitForSeconds(0.1f);

        _gameObject.renderer.material = (_type == 0) ? gui_PlayerMaterial : gui_EnemyMaterial;

    }

    public virtual IEnumerator atk_Hit(bool _ct, int _type /* 0 - player , 1 - enemy */)
    {

        GameObject _shockObject = (_type == 0) ? gui_Player : gui_Enemy;

        // A critical hit on the player shakes the background, every fairy that exists, and both
        // combatants with strength 48.
        if (_ct && _type == 0)
        {

            gui_Shake(gui_background, 48);

            foreach (GameObject _fairyShockObject in gui_FairyObject)
                // if fairy exists, shake it!
                if (_fairyShockObject != null) 
                    gui_Shake(_fairyShockObject, 48);

            gui_Shake(gui_Player, 48);
            gui_Shake(gui_Enemy, 48);

        }
        // Always runs after any critical shake: the player gets strength 9 and the enemy 4.
        gui_Shake(_shockObject, (_type == 0) ? 9 : 4);

        if (_ct) yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("Atk_CT"), _type));

        // Only the player gains anger when hit. Enemy hits change no gauge here.
        if (_type == 0)
        {

            mBattleContorl.playerScript.SetPlayerAnger_BeHit();
            AngerCrystalManager();

        }

    }

    public virtual IEnumerator atk_Miss(int _type /* 0 - player , 1 - enemy */)
    {

        yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("Atk_Miss"), _type));

    }

    public virtual IEnumerator hpDamage(int _damage, int _type)
    {

        // Type 0 damages the player and any other value damages the enemy. The red number is shown
        // under the same type.
        if (_type == 0) mBattleContorl.playerScript.SetPlayerHp_Deduct(_damage);
        else mBattleContorl.enemyScript.SetEnemyHp_Deduct(_damage);
        yield return StartCoroutine(Add_BattleGUIMessage(_damage.ToString(), _type, getTextColor("red")));

    }

    public virtual IEnumerator HpRevertEffect( int _hpRevet, int _type, int _show )
    {

        // Visual only: the caller applies the HP itself. Zero or negative amounts skip the
        // particle and flash.
        if (_hpRevet > 0)
        {

            if (_type == 0) BattleParticleManager.PlayerHpRevert(_show);
            else BattleParticleManager.EnemyHpRevert(_show);

            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(flash(_type));

        }

    }

    public virtual IEnumerator poisonEffect(int _poisonDamage, int _type)
    {

        // Skips only when the damage is exactly zero. Unlike HpRevertEffect, this method also
        // deducts the HP.
        if (_poisonDamage != 0)
        {

            if (_type == 0)
            {

                BattleParticleManager.PlayerPoison();
                mBattleContorl.playerScript.SetPlayerHp_Deduct(_poisonDamage);

            }
            else
            {

                BattleParticleManager.EnemyPoison();
                mBattleContorl.enemyScript.SetEnemyHp_Deduct(_poisonDamage);

            }

            // Poison numbers use purple text, so they stand apart from the red hit damage.
            yield return StartCoroutine(Add_BattleGUIMessage(_poisonDamage.ToString(), _type, getTextColor("purple")));

        }

    }

    public virtual IEnumerator escapeFail(int _type)
    {

        // A light shake of 3, then a 0.2 s pause, before the failure message is shown under the
        // same type.
        gui_Shake((_type == 0) ? gui_Player : gui_Enemy, 3);

        yield return new WaitForSeconds(0.2f);

        yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("EscapeFail"), _type));

    }
}
