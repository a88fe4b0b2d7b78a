/*
 * Spawns battle visual effects and their sounds from prefabs under Resources, with one static
 * method per effect. Most public methods follow the same steps: instantiate the effect-camera
 * prefab as a container, instantiate one or more effect prefabs, shift each one by an offset added
 * to its saved position, parent it under the container, attach a sound through addAudio, and
 * schedule a timed Destroy of the container, which removes its children with it. PlayerAttack,
 * EnemyAttack and the hp, buff and remove methods pick the prefab, offset, sound and lifetime from
 * an integer show code. The shared attack helpers further down receive the container from these
 * callers and schedule its destruction themselves. Enemy-side effects take their position from the
 * shared static enemyPosition, while player-side effects mostly use fixed coordinates near x =
 * -222.
 */
using UnityEngine;

/// <summary>
/// Every member of this class is static, so callers use the class name directly and the only state
/// shared between calls is enemyPosition.
/// </summary>
[System.Serializable]

public class BattleParticleManager : MonoBehaviour
{
    /// <summary>
    /// Shared by all callers and used as the offset for enemy-side effects in EnemyHpRevert,
    /// EnemyPoison and EnemyNewYear_2. Vector2 is a value type, so the offset is copied when it is
    /// added; changing this field moves only effects spawned afterwards.
    /// </summary>
    [System.NonSerialized]
    public static Vector2 enemyPosition = new Vector2(240, 0);

    
  	/// <summary>
  	/// Creates the container that most effects hang from. The children, the AudioSource added by
  	/// addAudio and the timed Destroy all sit on this object, so one Destroy call removes the whole
  	/// effect. Some PlayerAttack cases read its camera component, so the prefab is expected to
  	/// carry a Camera.
  	/// </summary>
  	public static GameObject InstantiateParticleCamera() {
        return (GameObject) Instantiate( gameObject_ResourcesLoad("galvorix/Effect/EffectCamera"));
	}
    
   	/// <summary>
   	/// Returns a bare effect instance with no container and no timed Destroy, so the caller owns
   	/// its lifetime. _index picks one of three slot offsets and must be 0, 1 or 2, or the array
   	/// access throws IndexOutOfRangeException. For example, index 1 shifts the prefab by (-5,
   	/// -147).
   	/// </summary>
   	public static GameObject FairyFocus(int _index) {
        Vector2[] vFairy = { new Vector2(-147, +45), new Vector2(-005, -147), new Vector2(-374, -31) };

        GameObject g = (GameObject)Instantiate( gameObject_ResourcesLoad("galvorix/Effect/Fairy/Particle_FairyFocus"));
        // The instance has no parent yet, so its local position equals its world position, and the
        // slot offset is added to the position saved in the prefab rather than replacing it.
        g.transform.localPosition += (Vector3)vFairy[_index];
        return g;
	}

   	/// <summary>
   	/// Plays the MP effect over each fairy slot whose flag is true. The offsets match FairyFocus in
   	/// x but sit 50 units lower in y.
   	/// </summary>
   	public static GameObject FairyMpRevert(bool[] _bool) {
        Vector2[] vFairy = { new Vector2(-147, -5), new Vector2(-005, -197), new Vector2(-374, -81) };

        GameObject parentObj = InstantiateParticleCamera();
		
        // Reads exactly three flags. A shorter array throws IndexOutOfRangeException, and entries
        // past index 2 are ignored.
        for (int i = 0; i < 3; i++) {
            if (_bool[i]) {
                GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Fairy/Particle_MpRevert"));
                // The offset is applied before parenting. Setting Transform.parent keeps the world
                // position, so the shift stays a world-space shift and does not become relative to
                // the container.
                g.transform.localPosition += (Vector3)vFairy[i];
                g.transform.parent = parentObj.transform;
            }
        }
        // The container and any children are removed after 0.8 s. It is created and scheduled even
        // when all three flags are false, which gives an empty camera object that lives for 0.8 s.
        Destroy(parentObj, 0.8f);
        return parentObj;
	}

   	/// <summary>
   	/// Same prefab, offsets and 0.8 s lifetime as FairyMpRevert, but it spawns the effect on all
   	/// three slots with no flags to check.
   	/// </summary>
   	public static GameObject PlayerFairyMpDown() {
         Vector2[] vFairy = { new Vector2(-147, -5), new Vector2(-005, -197), new Vector2(-374, -81) };

        GameObject parentObj = InstantiateParticleCamera();
		
        for (int i = 0; i < 3; i++) {
            GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Fairy/Particle_MpRevert"));
            g.transform.localPosition += (Vector3)vFairy[i];
            g.transform.parent = parentObj.transform;
        }

        Destroy(parentObj, 0.8f);
        return parentObj;
	}

   	/// <summary>
   	/// Show codes 1 to 18 are single attacks that cycle earth, water, fire, wind, light and dark,
   	/// with small sizes at 1 to 6, medium at 7 to 12 and large at 13 to 18. Codes 19 to 21 are
   	/// anomaly attacks, 2001 to 2013 and 3001 to 3020 are combined attacks, and any other code
   	/// falls back to the normal hit. _anomalyAtkHit only chooses between the hit and miss prefabs
   	/// in the 2011 to 3014 cases.
   	/// </summary>
   	public static GameObject PlayerAttack(int _show, bool _anomalyAtkHit, Vector2 _position) {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        // For example, 9 is fire (9 - 1 = 8, and 8 % 6 = 2, the third element) and medium (9 falls
        // in 7 to 12), so fireM runs at _position.
        switch(_show) {
            // single
            case 1:
                // The single-attack helpers parent their own instances, add the sound and schedule
                // the container's Destroy, so these cases leave g null.
                earthS(parentObj, _position, false);
                break;
            case 7:
                earthM(parentObj, _position, false);
                break;
            case 13:
                earthL(parentObj, _position);
                break;
            case 2:
                // Water attacks keep only the target's x and always drop from the fixed height y =
                // 250.
                waterS(parentObj, new Vector2(_position.x, 250));
                break;
            case 8:
                waterM(parentObj, new Vector2(_position.x, 250));
                break;
            case 14:
                waterL(parentObj, new Vector2(_position.x, 250));
                break;
            case 3:
                fireS(parentObj, _position);
                break;
            case 9:
                fireM(parentObj, _position);
                break;
            case 15:
                // The large fire effect is shifted 50 units below the target; the wind and light
                // cases below use their own downward shifts of 20 to 170 units.
                fireL(parentObj, _position + new Vector2(0, -50));
                break;
            case 4:
                windS(parentObj, _position + new Vector2(0, -20), false);
                break;
            case 10:
                windM(parentObj, _position + new Vector2(0, -120));
                break;
            case 16:
                windL(parentObj, _position + new Vector2(0, -170));
                break;
            case 5:
                lightS(parentObj, _position + new Vector2(0, -120));
                break;
            case 11:
                lightM(parentObj, _position + new Vector2(0, -120));
                break;
            case 17:
                lightL(parentObj, _position + new Vector2(0, -120));
                break;
            case 6:
                darkS(parentObj, _position);
                break;
            case 12:
                darkM(parentObj, _position);
                break;
            case 18:
                darkL(parentObj, _position);
                break;
            case 19:
                AnomalyStone(parentObj, _position);
                break;
            case 20:
                // Poison ignores the target's y and is placed at the fixed floor height y = -200.
                AnomalyPoison(parentObj, new Vector2(_position.x, -200));
                break;
            case 21:
                AnomalyBlindnessS(parentObj, _position);
                break;

            // Combin
            case 2001:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_fire_2Combin"));
				g.transform.localPosition += (Vector3)_position;
                addAudio(parentObj, "single_fireML");
                Destroy(parentObj, 1f);
                break;
            case 3001:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_fire_3Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, -150);
                addAudio(parentObj, "single_fireML");
				// loop is set after addAudio has started the clip, so the clip keeps repeating
				// until the container is destroyed 1.5 s later.
				parentObj.audio.loop = true;
                Destroy(parentObj, 1.5f);
                break;
            case 3015:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_fire_3CombinTheSame"));
                // addAudio on g gives g its own AudioSource, so two copies of the same clip play
                // together: g's at normal pitch and the container's at pitch 2.
                addAudio(g, "single_fireML");
                addAudio(parentObj, "single_fireML");
				parentObj.audio.pitch = 2.0f;
				parentObj.audio.loop = true;
                Destroy(parentObj, 2f);
                break;
            
            case 2002:
                // Switches the container's camera from orthographic to perspective for this effect
                // only. The cases 3018, 3005 and 2013 do the same.
                parentObj.camera.orthographic = false;
                // No offset is added in this case, so the effect appears at the position saved in
                // the prefab whatever the target is.
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_water_2Combin"));
                addAudio(parentObj, "single_waterML");
                Destroy(parentObj, 1f);
                break;
            case 3002:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_water_3Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 320);
                addAudio(parentObj, "single_waterML");
				parentObj.audio.pitch = 2.5f;
				parentObj.audio.loop = true;
                Destroy(parentObj, 1.5f);
                break;
            case 3016:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_water_3CombinTheSame"));
                addAudio(parentObj, "single_waterML");
				parentObj.audio.pitch = 0.7f;
				parentObj.audio.loop = true;
                Destroy(parentObj, 2f);
                break;
            
            case 2003:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_earth_2Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 320);
                addAudio(parentObj, "twin_earthSM");
				parentObj.audio.loop = true;
                Destroy(parentObj, 1f);
                break;
            case 3003:
                // GameObject.Find needs an active object named BattleCamera; if none exists it
                // returns null and AddComponent throws. A new shake component is added every time
                // this case runs.
                BattleGUI_ObjectShake cs = (BattleGUI_ObjectShake)GameObject.Find("BattleCamera").AddComponent(typeof(BattleGUI_ObjectShake));
                cs.Shake(24);
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_earth_3Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, -150);
                addAudio(parentObj, "twin_earthSM");
				parentObj.audio.loop = true;
                Destroy(parentObj, 1.5f);
                break;
            case 3017:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_earth_3CombinTheSame"));
                // In this case the earth clip plays on g at pitch 1.5, while the container plays
                // the wind clip at pitch 1.2, and both loop until the container is destroyed after
                // 2 s.
                addAudio(g, "twin_earthSM");
                g.audio.pitch = 1.5f;
				g.audio.loop = true;
                
                addAudio(parentObj, "single_windML");
                parentObj.audio.pitch = 1.2f;
				parentObj.audio.loop = true;
                
                Destroy(parentObj, 2f);
                break;

            case 2004:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_wind_2Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 320);
                addAudio(parentObj, "single_windML");
				parentObj.audio.loop = true;
                Destroy(parentObj, 1f);
                break;
            case 3004:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_wind_3Combin"));
				// This case ignores _position and always places the effect 320 units to the left
				// of the prefab's saved position.
				g.transform.localPosition += (Vector3)new Vector2(-320, 0);
                addAudio(parentObj, "single_windML");
				parentObj.audio.pitch = 1.5f;
				parentObj.audio.loop = true;
                Destroy(parentObj, 1.5f);
                break;
            case 3018:
                parentObj.camera.orthographic = false;
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_wind_3CombinTheSame"));
                addAudio(parentObj, "single_windML");
				parentObj.audio.loop = true;
                Destroy(parentObj, 2f);
                break;
            
            case 2005:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_light_2Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "single_normal");
                parentObj.audio.pitch = 0.5f;
                Destroy(parentObj, 1f);
                break;
            case 3005:
                parentObj.camera.orthographic = false;
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_light_3Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "triplets_lightL");
				parentObj.audio.pitch = 1.5f;
				parentObj.audio.loop = true;
                Destroy(parentObj, 1.5f);
                break;
            case 3019:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_light_3CombinTheSame"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "triplets_lightL");
                Destroy(parentObj, 2f);
                break;
            
            case 2006:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_dark_2Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "single_darkSML");
                Destroy(parentObj, 1f);
                break;
            case 3006:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_dark_3Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "single_darkSML");
                Destroy(parentObj, 1.5f);
                break;
            case 3020:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_dark_3CombinTheSame"));
                // The hit layer h is placed at the target's x, while the main layer g stays at the
                // prefab's saved position.
                GameObject h = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_dark_3CombinTheSame_Hit"));
				h.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                // Putting h one render-queue step above g makes h draw after g, so the hit layer
                // shows on top. Reading renderer.material gives each object its own material
                // instance, so the change does not reach other users of the shared material.
                h.renderer.material.renderQueue = g.renderer.material.renderQueue + 1;
                h.transform.parent = parentObj.transform;
                
                addAudio(parentObj, "single_normal");
                parentObj.audio.pitch = 3f;
				parentObj.audio.loop = true;
                
                Destroy(parentObj, 2f);
                break;
            
            case 2007:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_none_2Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "twin_none");
                Destroy(parentObj, 1f);
                break;
            case 3007:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Combin/Atk_none_3Combin"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "triplets_none");
                Destroy(parentObj, 1.5f);
                break;

            case 2011:
                // For anomaly combos, the hit flag chooses between two prefabs; the miss prefab is
                // used when the anomaly did not land.
                g = (GameObject)Instantiate(gameObject_ResourcesLoad(_anomalyAtkHit ? "galvorix/Effect/Combin/Atk_stone_2Combin" : "galvorix/Effect/Combin/Atk_stone_2CombinMiss"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);

                addAudio(parentObj, "single_stoneS");
				parentObj.audio.pitch = 2f;
				parentObj.audio.loop = true;
                Destroy(parentObj, 1f);
                break;
            case 3011:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad(_anomalyAtkHit ? "galvorix/Effect/Combin/Atk_stone_3Combin" : "galvorix/Effect/Combin/Atk_stone_3CombinMiss"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);

                addAudio(parentObj, "single_stoneS");
				parentObj.audio.pitch = 4f;
				parentObj.audio.loop = true;
                Destroy(parentObj, 1.5f);
                break;
            
            case 2012:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad(_anomalyAtkHit ? "galvorix/Effect/Combin/Atk_poison_2Combin" : "galvorix/Effect/Combin/Atk_poison_2CombinMiss"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                    
                // Needs an Animation component on the prefab and plays its default clip.
                g.animation.Play();
                addAudio(g, "single_normal");
                // addAudio has already started this clip; PlayDelayed issues playback again with a
                // 0.3 s delay, so the normal hit sound comes after the container's poison sound
                // that starts just below.
                g.audio.PlayDelayed(0.3f);
                g.audio.pitch = 1.5f;
                
                addAudio(parentObj, "twin_poisonSM");
                Destroy(parentObj, 1f);
                break;
            case 3012:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad(_anomalyAtkHit ? "galvorix/Effect/Combin/Atk_poison_3Combin" : "galvorix/Effect/Combin/Atk_poison_3CombinMiss"));
                addAudio(g, "single_normal");
                g.audio.PlayDelayed(0.4f);
                
                addAudio(parentObj, "twin_poisonSM");
                Destroy(parentObj, 1.5f);
                break;
            
            case 2013:
                parentObj.camera.orthographic = false;
                g = (GameObject)Instantiate(gameObject_ResourcesLoad(_anomalyAtkHit ? "galvorix/Effect/Combin/Atk_blindness_2Combin" : "galvorix/Effect/Combin/Atk_blindness_2CombinMiss"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "twin_stoneSM");
                Destroy(parentObj, 1f);
                break;
            case 3013:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad(_anomalyAtkHit ? "galvorix/Effect/Combin/Atk_blindness_3Combin" : "galvorix/Effect/Combin/Atk_blindness_3CombinMiss"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 0);
                addAudio(parentObj, "twin_stoneSM");
				// The container's clip is issued again with a 0.2 s delay and slowed to pitch 0.8.
				parentObj.audio.PlayDelayed(0.2f);
				parentObj.audio.pitch = 0.8f;
                Destroy(parentObj, 1.5f);
                break;
            
            case 3014:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad(_anomalyAtkHit ? "galvorix/Effect/Combin/Atk_death_3Combin" : "galvorix/Effect/Combin/Atk_death_3CombinMiss"));
				g.transform.localPosition += (Vector3)new Vector2(_position.x, 470);
                // On a hit, the death combo uses the hit clip and lives 1.8 s; on a miss it uses
                // the miss clip and lives 1.5 s.
                addAudio(parentObj, _anomalyAtkHit ? "triplets_deathO" : "triplets_deathX");
                Destroy(parentObj, _anomalyAtkHit ? 1.8f : 1.5f);
                break;

            default:
                // Unknown codes fall back to the plain hit at the target, never flipped for a
                // second hit.
                normal(parentObj, _position, false);
                break;
        }

        // g is set only in the combined-attack cases; the single and anomaly helpers have already
        // parented their instances.
        if(g != null) g.transform.parent = parentObj.transform;

    	return parentObj;
	}

	/// <summary>
	/// Uses a plain empty GameObject as the container rather than the effect camera, and plays no
	/// sound. Render queue 3100 is above Unity's Transparent queue (3000), so the first renderer
	/// found on the effect or its children draws after ordinary transparent objects. Scheduling
	/// Destroy before parenting is fine because the removal happens 1 s later, by which time g is a
	/// child.
	/// </summary>
	public static GameObject PlayerAddAnger() {
        GameObject parentObj = new GameObject();
        GameObject g = null;

        g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Player_AddAnger"));
        g.GetComponentInChildren<Renderer>().material.renderQueue = 3100;
        Destroy(parentObj, 1);
        
        g.transform.parent = parentObj.transform;
		return parentObj;
	}

	/// <summary>
	/// Spawns the resurrect effect at its prefab position with no offset and no sound, and removes
	/// it after 1.5 s.
	/// </summary>
	public static GameObject PlayerResurrect() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Player_Resurrect"));
        Destroy(parentObj, 1.5f);
        
        g.transform.parent = parentObj.transform;
		return parentObj;
	}

    /// <summary>
    /// Only picks the height here; hpRevert chooses the prefab, sound and lifetime from the same
    /// code. For example, 26 gives (-222, -190) and the medium heal prefab. Codes 25 and 27 share y
    /// = -120, and any unlisted code uses -216, the same as 2008, but falls into hpRevert's silent
    /// default item effect.
    /// </summary>
    public static GameObject PlayerHpRevert(int _show) {
        GameObject parentObj = null;
        switch (_show) {
            case 25:
                parentObj = hpRevert(_show, new Vector2(-222, -120));
                break;
            case 26:
                parentObj = hpRevert(_show, new Vector2(-222, -190));
                break;
            case 27:
                parentObj = hpRevert(_show, new Vector2(-222, -120));
                break;
            case 2008:
                parentObj = hpRevert(_show, new Vector2(-222, -216));
                break;
            case 3008:
                parentObj = hpRevert(_show, new Vector2(-222, -270));
                break;
            default:
                parentObj = hpRevert(_show, new Vector2(-222, -216));
                break;
        }

		return parentObj;
	}

    public static GameObject PlayerAtkUp(int _show) {
        // The buff sound is added before the switch, so it also plays for unknown codes.
        GameObject parentObj = InstantiateParticleCamera();
        addAudio(parentObj, "single_addBuff");
        
        GameObject g = null;
        switch(_show) {
            case 22:
                g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_22_AtkUp"));
                g.transform.localPosition += (Vector3)new Vector2(-222, -190);
                Destroy(parentObj, 0.8f);
                break;
            case 2010:
                g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Combin_AtkUp_2"));
                g.transform.localPosition += (Vector3)new Vector2(-222, -320);
                Destroy(parentObj, 1f);
                break;
            case 3010:
                g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Combin_AtkUp_3"));
                g.transform.localPosition += (Vector3)new Vector2(-222, -320);
                Destroy(parentObj, 1.5f);
                break;
            default:
                g = new GameObject();
                Destroy(parentObj, 0.2f);
                break;
        }
        
        g.transform.parent = parentObj.transform;
		return parentObj;
	}

    /// <summary>
    /// Same structure as PlayerAtkUp, but the combined defence effects sit at y = -180 (2009) and y
    /// = -120 (3009) instead of -320.
    /// </summary>
    public static GameObject PlayerDefUp(int _show) {
        GameObject parentObj = InstantiateParticleCamera();
        addAudio(parentObj, "single_addBuff");

        GameObject g = null;
        switch(_show) {
            case 23:
                g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_23_DefUp"));
                g.transform.localPosition += (Vector3)new Vector2(-222, -190);
                Destroy(parentObj, 0.8f);
                break;
            case 2009:
                g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Combin_DefUp_2"));
                g.transform.localPosition += (Vector3)new Vector2(-222, -180);
                Destroy(parentObj, 1f);
                break;
            case 3009:
                g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Combin_DefUp_3"));
                g.transform.localPosition += (Vector3)new Vector2(-222, -120);
                Destroy(parentObj, 1.5f);
                break;
            default:
                g = new GameObject();
                Destroy(parentObj, 0.2f);
                break;
        }

        g.transform.parent = parentObj.transform;
		return parentObj;
	}

	/// <summary>
	/// Only code 24 has a visual. Other codes still play the crit sound for 0.2 s with an empty
	/// placeholder child.
	/// </summary>
	public static GameObject PlayerCriUp(int _show) {
        GameObject parentObj = InstantiateParticleCamera();
        addAudio(parentObj, "single_CriUp");

        GameObject g = null;
        switch(_show) {
            case 24:
                g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_24_CriUp"));
                g.transform.localPosition += (Vector3)new Vector2(-222, -190);
                Destroy(parentObj, 0.8f);
                break;
            default:
                g = new GameObject();
                Destroy(parentObj, 0.2f);
                break;
        }

        g.transform.parent = parentObj.transform;
		return parentObj;
	}

    /// <summary>
    /// Unlike the buff methods, the sound is added inside case 28, so unknown codes produce a
    /// silent empty container that lasts 0.2 s.
    /// </summary>
    public static GameObject PlayerAnomalyRemove(int _show) {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;
        switch(_show) {
            case 28:
                g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_28_removeAnomaly"));
                g.transform.localPosition += (Vector3)new Vector2(-222, -190);
                addAudio(parentObj, "single_removeBuff");
                Destroy(parentObj, 1.2f);
                break;
            default:
                g = new GameObject();
                Destroy(parentObj, 0.2f);
                break;
        }

        g.transform.parent = parentObj.transform;
		return parentObj;
	}

    /// <summary>
    /// The poison tick is placed at (-250, -95), slightly left of the other player-side effects at
    /// x = -222, and lasts 0.8 s.
    /// </summary>
    public static GameObject PlayerPoison() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Player_Poison"));
        g.transform.localPosition += (Vector3)new Vector2(-250, -95);
        g.transform.parent = parentObj.transform;
        Destroy(parentObj, 0.8f);
		return parentObj;
	}

	/// <summary>
	/// Single-hit form of EnemyAttack with the second-hit flag off.
	/// </summary>
	public static GameObject EnemyAttack(int _show, bool _anomalyAtkHit) {
        return EnemyAttack(_show, _anomalyAtkHit, false);
	}

	/// <summary>
	/// Uses the same single-attack codes 1 to 18 as PlayerAttack, but every effect lands at fixed
	/// player-side positions with x = -222. Combined and anomaly codes are not handled here and
	/// fall through to the normal hit. _second only changes earthS, earthM, windS and normal, which
	/// rotate (and for normal also lower) the second hit so it does not overlap the first.
	/// </summary>
	public static GameObject EnemyAttack(int _show, bool _anomalyAtkHit, bool _second) {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;
        switch(_show) {
            case 1:
                earthS(parentObj, new Vector2(-222, -240), _second);
                break;
            case 7:
                earthM(parentObj, new Vector2(-222, -240), _second);
                break;
            case 13:
                earthL(parentObj, new Vector2(-222, -240));
                break;
            case 2:
                // Water effects start high (y = +200, or +250 for large) and fall toward the
                // target.
                waterS(parentObj, new Vector2(-222, +200));
                break;
            case 8:
                waterM(parentObj, new Vector2(-222, +200));
                break;
            case 14:
                waterL(parentObj, new Vector2(-222, +250));
                break;
            case 3:
                fireS(parentObj, new Vector2(-222, -200));
                break;
            case 9:
                fireM(parentObj, new Vector2(-222, -220));
                break;
            case 15:
                fireL(parentObj, new Vector2(-222, -220));
                break;
            case 4:
                windS(parentObj, new Vector2(-222, -240), _second);
                break;
            case 10:
                windM(parentObj, new Vector2(-222, -240));
                break;
            case 16:
                windL(parentObj, new Vector2(-222, -240));
                break;
            case 5:
                lightS(parentObj, new Vector2(-222, -200));
                break;
            case 11:
                lightM(parentObj, new Vector2(-222, -200));
                break;
            case 17:
                lightL(parentObj, new Vector2(-222, -200));
                break;
            case 6:
                darkS(parentObj, new Vector2(-222, -200));
                break;
            case 12:
                darkM(parentObj, new Vector2(-222, -200));
                break;
            case 18:
                darkL(parentObj, new Vector2(-222, -200));
                break;
            default:
                // The normal hit sits at y = -160; with _second, normal lowers it by 100 to y =
                // -260 and turns it 90 degrees.
                normal(parentObj, new Vector2(-222, -160), _second);
                break;
        }

        if(g != null) g.transform.parent = parentObj.transform;

    	return parentObj;
	}

	/// <summary>
	/// Heal codes 25 to 27 reuse hpRevert at enemyPosition. Every other code uses an enemy-only
	/// heal prefab with no sound, not hpRevert's item default.
	/// </summary>
	public static GameObject EnemyHpRevert(int _show) {
        GameObject parentObj = null;
        switch (_show) {
            case 25:
                parentObj = hpRevert(_show, enemyPosition);
                break;
            case 26:
                parentObj = hpRevert(_show, enemyPosition);
                break;
            case 27:
                parentObj = hpRevert(_show, enemyPosition);
                break;
            default:
                // The default branch builds its own container because it does not go through
                // hpRevert.
                parentObj = InstantiateParticleCamera();
                GameObject g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Enemy/Particle_HpRevert"));
                g.transform.localPosition += (Vector3)enemyPosition;
                g.transform.parent = parentObj.transform;
                Destroy(parentObj, 0.8f);
                break;
        }

        return parentObj;
	}

    /// <summary>
    /// Places the large poison prefab at enemyPosition with no sound and removes it after 0.8 s.
    /// </summary>
    public static GameObject EnemyPoison() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        g = (GameObject) Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Enemy/Particle_PoisonLarge"));
        g.transform.localPosition += (Vector3)enemyPosition;
        g.transform.parent = parentObj.transform;
        Destroy(parentObj, 0.8f);
		return parentObj;
	}

    /// <summary>
    /// Plays a heal on the player at (-222, -240) and, for each true flag among the first three
    /// entries, a fairy effect on that slot. As in FairyMpRevert, _bool needs at least three
    /// entries, and the slot offsets here sit 10 units below FairyFocus's.
    /// </summary>
    public static GameObject EnemyXmas_Xmas(bool[] _bool) {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g1 = null;
        Vector2[] vFairy = { new Vector2(-147, +35), new Vector2(-005, -157), new Vector2(-374, -41) };

		g1 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Player_HpRevert_item"));
        g1.transform.localPosition += (Vector3)new Vector2(-222, -240);
        g1.transform.parent = parentObj.transform;
        for (int i = 0; i < 3; i++) {
            if (_bool[i]) {
                GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Xmas/MerryChristmas_fairy"));
                g.transform.localPosition += (Vector3)vFairy[i];
                g.transform.parent = parentObj.transform;
            }
        }
        Destroy(parentObj, 0.5f);
        return parentObj;
	}

    /// <summary>
    /// Same layout as EnemyXmas_Xmas, with the player-side prefab and the fairy MP effect at
    /// FairyMpRevert's slot offsets. The container lives 0.5 s.
    /// </summary>
    public static GameObject EnemyXmas_MerryChristmas(bool[] _bool) {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g1 = null;
        Vector2[] vFairy = { new Vector2(-147, -5), new Vector2(-005, -197), new Vector2(-374, -81) };

        g1 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Xmas/MerryChristmas_player"));
        g1.transform.localPosition += (Vector3)new Vector2(-222, -240);
        g1.transform.parent = parentObj.transform;
        for (int i = 0; i < 3; i++) {
            if (_bool[i]) {
                GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Fairy/Particle_MpRevert"));
                g.transform.localPosition += (Vector3)vFairy[i];
                g.transform.parent = parentObj.transform;
            }
        }
        Destroy(parentObj, 0.5f);
        return parentObj;
	}

	/// <summary>
	/// One effect at the player position (-222, -240), removed after 0.5 s with no sound.
	/// </summary>
	public static GameObject EnemyXmas_JingleBells() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Xmas/JingleBells"));
        g.transform.localPosition += (Vector3)new Vector2(-222, -240);
        g.transform.parent = parentObj.transform;

        Destroy(parentObj, 0.5f);
        return parentObj;
	}

    /// <summary>
    /// Combines the item heal at the player position with an anger-reduction effect left at its
    /// prefab position. That effect's render queue is raised to 3100, as in PlayerAddAnger, so it
    /// draws over transparent objects.
    /// </summary>
    public static GameObject EnemyNewYear_1() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g1 = null;
        GameObject g2 = null;

        g1 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Player_HpRevert_item"));
        g1.transform.localPosition += (Vector3)new Vector2(-222, -240);
        g1.transform.parent = parentObj.transform;

        g2 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Nian/Player_DeductAnger"));
        g2.GetComponentInChildren<Renderer>().material.renderQueue = 3100;
        g2.transform.parent = parentObj.transform;

        Destroy(parentObj, 0.5f);
        return parentObj;
	}

    /// <summary>
    /// Spawns the same heal prefab twice, once on the player side and once at enemyPosition, under
    /// one container that lasts 0.5 s.
    /// </summary>
    public static GameObject EnemyNewYear_2() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g1 = null;
        GameObject g2 = null;

        g1 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Nian/HpRevert_NewYear2"));
        g1.transform.localPosition += (Vector3)new Vector2(-222, -240);
        g1.transform.parent = parentObj.transform;

        g2 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Nian/HpRevert_NewYear2"));
        g2.transform.localPosition += (Vector3)enemyPosition;
        g2.transform.parent = parentObj.transform;

        Destroy(parentObj, 0.5f);
        return parentObj;
	}

    /// <summary>
    /// One coin-drop effect at the player position, removed after 0.5 s.
    /// </summary>
    public static GameObject EnemyNewYear_3() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Nian/Player_DropCoin"));
        g.transform.localPosition += (Vector3)new Vector2(-222, -240);
        g.transform.parent = parentObj.transform;
        
        Destroy(parentObj, 0.5f);
        return parentObj;
	}

    /// <summary>
    /// Spawns the player-side Merry Christmas prefab alone, without the fairy effects that
    /// EnemyXmas_MerryChristmas adds.
    /// </summary>
    public static GameObject EnemyNewYear_4() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Xmas/MerryChristmas_player"));
        g.transform.localPosition += (Vector3)new Vector2(-222, -240);
        g.transform.parent = parentObj.transform;
        
        Destroy(parentObj, 0.5f);
        return parentObj;

	}

    /// <summary>
    /// No Destroy is scheduled, so the returned container and the bubble stay until the caller
    /// removes them. The bubble keeps its prefab position.
    /// </summary>
    public static GameObject Enemy_Sleep() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Nian/Sleep_Bubble"));
        g.transform.parent = parentObj.transform;
        
        return parentObj;
	}

    /// <summary>
    /// Returns the effect instance itself, with no camera container, and schedules its own removal
    /// after 0.8 s.
    /// </summary>
    public static GameObject BattleCatchFairy_1
    (Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/CatchedFairy_1"));
        g.transform.localPosition += (Vector3)_position;
        Destroy(g, 0.8f);
		return g;
	}

    /// <summary>
    /// Same as BattleCatchFairy_1 with the second catch prefab.
    /// </summary>
    public static GameObject BattleCatchFairy_2(Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/CatchedFairy_2"));
        g.transform.localPosition += (Vector3)_position;
        Destroy(g, 0.8f);
		return g;
	}

    /// <summary>
    /// Level-up effect at (-240, 0), removed with its container after 0.85 s.
    /// </summary>
    public static GameObject BattleFinishLvUp() {
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;

        g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Finish_LvUp"));
        g.transform.localPosition += (Vector3)new Vector2(-240, 0);
        g.transform.parent = parentObj.transform;

        Destroy(parentObj, 0.85f);
        return parentObj;
    }

    ////////////////////////////////////////////////////////// attack

    public static void earthS(GameObject _parentobject, Vector2 _position, bool _second) {
        // Helpers in this section parent their instance under the given container, set the
        // container's sound and schedule its Destroy, so the effect's lifetime is decided here and
        // not by the caller.
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_01_earthS"));
        g.transform.localPosition += (Vector3)_position;
        // This replaces the prefab's rotation. The integer Random.Range excludes its maximum, so x
        // tilts 0 to 14 degrees and z falls in 240 to 299.
        g.transform.localEulerAngles = new Vector3(Random.Range(0, 15), 0, Random.Range(240, 300));
        // A second hit turns the random angle a further 90 degrees; for example, z = 250 becomes
        // 340.
        if (_second) g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z + 90);
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_earthS");
        
        // The small earth hit is the shortest effect here: the container and everything under it
        // go after 0.4 s.
        Destroy(_parentobject, 0.4f);
    }

    public static void earthM(GameObject _parentobject, Vector2 _position, bool _second) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_07_earthM"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.localEulerAngles = new Vector3(Random.Range(0, 15), 0, Random.Range(240, 300));
        if (_second) g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z + 90);
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_earthM");
        
        Destroy(_parentobject, 0.8f);
    }

    public static void earthL(GameObject _parentobject, Vector2 _position) {
        GameObject g1 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_13_earthL"));
        g1.transform.localPosition += (Vector3)_position;
        // Two copies are spawned at the same point with z angles from 200–249 and 290–339, so they
        // cross each other; x tilts -15 to 14 in both.
        g1.transform.localEulerAngles = new Vector3(Random.Range(-15, 15), 0, Random.Range(200, 250));
        g1.transform.parent = _parentobject.transform;

        GameObject g2 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_13_earthL"));
        g2.transform.localPosition += (Vector3)_position;
        g2.transform.localEulerAngles = new Vector3(Random.Range(-15, 15), 0, Random.Range(290, 340));
        g2.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_earthL");
        
        Destroy(_parentobject, 1);
    }

    public static void waterS(GameObject _parentobject, Vector2 _position) {
        // The water, fire, wind, light and dark helpers below follow the same steps as earthS and
        // differ only in prefab, sound clip and lifetime (0.6 s to 1 s).
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_02_waterS"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_waterS");
        
        Destroy(_parentobject, 0.6f);
    }

    public static void waterM(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_08_waterM"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_waterML");
        
        Destroy(_parentobject, 0.7f);
    }

    public static void waterL(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_14_waterL"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_waterML");
        
        Destroy(_parentobject, 0.7f);
    }

    public static void fireS(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_03_fireS"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_fireS");
        
        Destroy(_parentobject, 0.8f);
    }

    public static void fireM(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_09_fireM"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_fireML");
        
        Destroy(_parentobject, 0.8f);
    }

    public static void fireL(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_15_fireL"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_fireML");
        
        Destroy(_parentobject, 1f);
    }

    public static void windS(GameObject _parentobject, Vector2 _position, bool _second) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_04_windS"));
        g.transform.localPosition += (Vector3)_position;
        // windS sets no random angle, so the second hit adds 90 degrees to the prefab's own z
        // rotation.
        if (_second) g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z + 90); 
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_windS");
        
        Destroy(_parentobject, 1f);
    }

    public static void windM(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_10_windM"));
        g.transform.localPosition += (Vector3)_position;
        // Tilts the medium wind effect 330 to 349 degrees around x and zeroes its y and z
        // rotation.
        g.transform.localEulerAngles = new Vector3(Random.Range(330, 350), 0, 0);
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_windML");

        Destroy(_parentobject, 1f);
    }

    public static void windL(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_16_windL"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_windML");
        
        Destroy(_parentobject, 1f);
    }

    public static void lightS(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_05_lightS"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_lightS");

        Destroy(_parentobject, 0.8f);
    }

    public static void lightM(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_11_lightM"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_lightML");

        Destroy(_parentobject, 1f);
    }

    public static void lightL(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_17_lightL"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_lightML");

        Destroy(_parentobject, 1f);
    }

    public static void darkS(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_06_darkS"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_darkSML");

        Destroy(_parentobject, 1f);
    }

    public static void darkM(GameObject _parentobject, Vector2 _position) {
        GameObject g1 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_12_darkM"));
        g1.transform.localPosition += (Vector3)_position;
        g1.transform.parent = _parentobject.transform;

        GameObject g2 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_12_darkM"));
        g2.transform.localPosition += (Vector3)_position;
        // The second copy keeps the prefab's x and z rotation but has y forced to 0, so the two
        // copies differ only when the prefab's saved y rotation is not zero.
        g2.transform.localEulerAngles = new Vector3(g2.transform.localEulerAngles.x, 0, g2.transform.localEulerAngles.z);
        g2.transform.parent = _parentobject.transform;

        addAudio(_parentobject, "single_darkSML");

        Destroy(_parentobject, 1f);
    }

    public static void darkL(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_18_darkL"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_darkSML");

        Destroy(_parentobject, 1f);
    }

    public static void normal(GameObject _parentobject, Vector2 _position, bool _second) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Atk_Default_Tume"));
        g.transform.localPosition += (Vector3)_position;
        // The normal hit tilts x by -19 to -1 degrees and turns z by 30 to 44 degrees.
        g.transform.localEulerAngles = new Vector3(Random.Range(-19, 0), 0, Random.Range(30, 45));
        if (_second) {
            // For a second hit, the effect is dropped 100 units and turned 90 degrees, for example
            // from y = -160 to -260 in EnemyAttack's default.
            g.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y - 100, g.transform.localPosition.z);
            g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z + 90);
        }
        g.transform.parent = _parentobject.transform;
        
		addAudio(_parentobject, "single_normal");

        Destroy(_parentobject, 0.5f);
    }

    ////////////////////////////

    public static void AnomalyStone(GameObject _parentobject, Vector2 _position) {
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_19_stoneS"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_stoneS");

        Destroy(_parentobject, 0.8f);
    }

    public static void AnomalyPoison(GameObject _parentobject, Vector2 _position) {
        GameObject g1 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_20_poisonS"));
        g1.transform.localPosition += (Vector3)_position;
        g1.transform.parent = _parentobject.transform;

        GameObject g2 = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_20_poisonS"));
        // The second poison copy is scaled to 0.8 of the prefab, placed 30 units lower and turned
        // to y = 180, so it appears as a smaller mirrored copy.
        g2.transform.localScale *= 0.8f;
        g2.transform.localPosition += (Vector3)(_position + new Vector2(0, -30));
        g2.transform.localEulerAngles = new Vector3(g2.transform.localEulerAngles.x, 180, g2.transform.localEulerAngles.z);
        g2.transform.parent = _parentobject.transform;

		addAudio(_parentobject, "single_poisonS");
        Destroy(_parentobject, 1f);
    }

    public static void AnomalyBlindnessS(GameObject _parentobject, Vector2 _position) {
        // Same steps as AnomalyStone with the blindness prefab and sound, lasting 0.8 s.
        GameObject g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_21_blindnessS"));
        g.transform.localPosition += (Vector3)_position;
        g.transform.parent = _parentobject.transform;

        addAudio(_parentobject, "single_blindnessS");
        Destroy(_parentobject, 0.8f);
    }

    ////////////////////////////////// utility

    public static GameObject hpRevert(int _show, Vector2 _position) {
        // Builds the container itself and returns it, unlike the attack helpers, which take one
        // from the caller. Codes 25 to 27 are the small, medium and large heals; 2008 and 3008 are
        // the combined heals that share one clip, and any other code gets the item heal with no
        // sound.
        GameObject parentObj = InstantiateParticleCamera();
        GameObject g = null;
        switch (_show) {
            case 25:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_25_hpRevertS"));
                g.transform.localPosition += (Vector3)_position;
                addAudio(parentObj, "single_hpRevertS");
                Destroy(parentObj, 0.8f);
                break;
            case 26:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_26_hpRevertM"));
                g.transform.localPosition += (Vector3)_position;
                addAudio(parentObj, "single_hpRevertML");
                Destroy(parentObj, 0.8f);
                break;
            case 27:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Skill/skill_27_hpRevertL"));
                g.transform.localPosition += (Vector3)_position;
                addAudio(parentObj, "single_hpRevertML");
                Destroy(parentObj, 0.8f);
                break;
            case 2008:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Combin_HpRevert_2"));
                g.transform.localPosition += (Vector3)_position;
                addAudio(parentObj, "twin_hpRevert");
                Destroy(parentObj, 1f);
                break;
            case 3008:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Combin_HpRevert_3"));
                g.transform.localPosition += (Vector3)_position;
                addAudio(parentObj, "twin_hpRevert");
                Destroy(parentObj, 1.5f);
                break;
            default:
                g = (GameObject)Instantiate(gameObject_ResourcesLoad("galvorix/Effect/Player/Player_HpRevert_item"));
                g.transform.localPosition += (Vector3)_position;
                Destroy(parentObj, 0.8f);
                break;
        }
        // Every branch assigns g, so this parenting never sees null.
        g.transform.parent = parentObj.transform;
		return parentObj;
    }

    /// <summary>
    /// Keeps one AudioSource per object: the first call adds it, and later calls on the same object
    /// reuse it, replacing the clip and starting it again. Callers that set pitch or loop afterward
    /// change the source while it is already playing.
    /// </summary>
    public static void addAudio(GameObject _parentobject, string _clipName) {
        if (_parentobject.GetComponent(typeof(AudioSource)) == null) {
            _parentobject.AddComponent(typeof(AudioSource));
            _parentobject.audio.Stop();
        }

        // Volume is taken from the saved sound setting only when that key exists; otherwise the
        // source keeps its current volume.
        if (PlayerPrefs.HasKey(GameSetting.getSoundSaveName())) _parentobject.audio.volume = PlayerPrefs.GetFloat(GameSetting.getSoundSaveName());
        // Clip names are looked up under Audio/BattleSoundEffect; a missing clip gives null here,
        // after the warning logged by audioClip_ResourcesLoad.
        _parentobject.audio.clip = audioClip_ResourcesLoad(_clipName);
		_parentobject.audio.Play();
    }


    /// <summary>
    /// Returns the prefab asset and not a scene instance, so callers must Instantiate the result.
    /// Resources.Load paths are relative to a Resources folder and have no file extension.
    /// </summary>
    private static GameObject gameObject_ResourcesLoad(string _path) {
        GameObject o = null;
		o = (GameObject)Resources.Load(_path, typeof (GameObject));

        if (o != null) return o;

        {{Debug.LogWarning("Particle Resources Loaded Null." + _path);}}
        // A missing prefab is logged with its path, and a new empty GameObject is returned so that
        // the callers' Instantiate, transform and parent calls still work.
        return new GameObject();
	}

    private static AudioClip audioClip_ResourcesLoad(string _path) {
        AudioClip a = null;
		// Clip names passed from addAudio get the battle sound-effect folder prefixed here.
		a = (AudioClip)Resources.Load("Audio/BattleSoundEffect/" + _path, typeof (AudioClip));

        if (a != null) return a;

        {{Debug.LogWarning("Particle Resources Loaded Null." + _path);}}
        // Unlike gameObject_ResourcesLoad, a missing clip gives null, which addAudio then assigns
        // as the source's clip.
        return null;
	}

}
