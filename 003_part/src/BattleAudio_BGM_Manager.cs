/*
 * Plays battle music on this object's audio source. Start stops playback and sets the volume,
 * using the saved PlayerPrefs value when one exists. AudioClipSelect then assigns one of four
 * clips by enum and plays it.
 */
using UnityEngine;

[System.Serializable]
/// <summary>戦闘BGM再生管理スクリプト</summary>
public class BattleAudio_BGM_Manager : MonoBehaviour {

	public AudioClip clip_normal;//ノーマル
	public AudioClip clip_boss;//ボス戦
	public AudioClip clip_fairy;//３枚符『フェアリーウォーズ』
	public AudioClip clip_win;//勝利ファンファーレ

	/// <summary>
	/// This stays 1 unless a saved value exists. When one does, Start overwrites it.
	/// </summary>
	public float bgmAudioVolume = 1;//ＢＧＭのボリューム値
	
	public virtual void Start () {
		this.audio.Stop();
		if (PlayerPrefs.HasKey (GameSetting.getBgmSaveName ())) {
			//ＰＰのＢＧＭの値を保存している環境だったら、設定のＢＧＭのボリュームを読み込んで再生する
			bgmAudioVolume = PlayerPrefs.GetFloat (GameSetting.getBgmSaveName ());
		}
		//AudioのＢＧＭの音量を再設定
		this.audio.volume = bgmAudioVolume;

	}
	/// <summary>クリップを特定条件で選んで代入する</summary>
	public virtual void AudioClipSelect (BattleBGMClip _clip) {

		//オーディオソースに、取得したサウンドクリップを渡して再生する
		switch (_clip) {
		case BattleBGMClip.normal:
			this.audio.clip = this.clip_normal;
			break;

		case BattleBGMClip.boss:
			this.audio.clip = this.clip_boss;
			break;

		case BattleBGMClip.fairy:
			this.audio.clip = this.clip_fairy;
			break;

		case BattleBGMClip.battleWin:
			this.audio.clip = this.clip_win;
			break;

		// An unmatched value leaves the previously assigned clip in place, so Play restarts that
		// clip instead.
		default:break;
		}

		//オーディオを再生する
		this.audio.Play ();

	}//function end	
	
}//class end
