/*
 * Plays all game audio through four child AudioSources named Music, Sound, Voice and Other,
 * loading clips from Resources by path. Awake publishes the static instance, while Start finds the
 * sources and loads the AudioPrefab template, so the play methods need Start to have run. The
 * toggles enable or disable a source, and the Sound and Voice play methods check that flag. When
 * Sound is busy, PlaySound and PlaywordSound send the new clip to the spare source or a temporary
 * copy of the prefab, so the running clip is not cut off.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace brameTia
{
    public class AudioManager : MonoBehaviour
    {

        AudioSource Music;
        AudioSource Sound;
        AudioSource Voice;
        AudioSource OtherAS;

        /// <summary>
        /// Voice clips load from this folder plus the clip name; SetVoiceLoadPath switches it
        /// between the Chinese and English folders.
        /// </summary>
        string voicePath = "Audio/Chinese/";
        string soundPath = "Audio/Sound/";

        string ButtonPath = "Audio/Sound/Button/";
        string OtherPath = "Audio/Sound/Other/";

        public static AudioManager instance;
        /// <summary>
        /// Template for the short-lived sources made by PlayQuickSound, loaded from
        /// GamePrefab/AudioPrefab in Start.
        /// </summary>
        GameObject go;

        void Awake()
        {
            // Last instance to wake wins; other scripts reach the sources through this static
            // field.
            instance = this;
           
        }

        void Start()
        {
            go = Resources.Load("GamePrefab/AudioPrefab") as GameObject;
            Music = transform.Find("Music").GetComponent<AudioSource>();
            Sound = transform.Find("Sound").GetComponent<AudioSource>();
            Voice = transform.Find("Voice").GetComponent<AudioSource>();
            OtherAS = transform.Find("Other").GetComponent<AudioSource>();
        }

//设置音乐开关
        public void SetMusicIsOn(bool isOn)
        {
            // Turns the component itself off. The background-music methods below do not check this
            // flag.
            Music.enabled = isOn;
        }
        //设置音效开关
        public void SetSoundIsOn(bool isOn)
        {
            Sound.enabled = isOn;
        }

        //设置语音开关
        public void SetVoiceIsOn(bool isOn)
        {
            Voice.enabled = isOn;
        }
		/// <summary>
		/// 播放音效
		/// </summary>
		/// <param name="soundname"></param>
		public void PlaySound(string soundname)
		{
			// A busy Sound source passes the clip to OtherAS, which cuts off whatever OtherAS was
			// playing, so at most two of these effects overlap.
			if(Sound.enabled)
			{
				if (Sound.isPlaying)
				{
					OtherAS.clip = Resources.Load<AudioClip>(soundPath + soundname);
					OtherAS.Play();
				}
				else
				{
					if (Sound.loop)
					{
						// Clears looping that PlayTrainSound may have set, so this one-shot effect
						// is not repeated.
						Sound.loop = false;
					}
					
					Sound.clip = Resources.Load<AudioClip>(soundPath + soundname);
					Sound.Play();
				}
			}
		}
        /// <summary>
        /// 设置语音路径
        /// </summary>
        /// <param name="languageName"></param>
        public void SetVoiceLoadPath(string languageName)
        {
            // Only "English" and "ChineseSimplified" are recognised; any other name keeps the
            // current path.
            if (languageName == "English")
            {
                voicePath = "Audio/English/";
            }
            else if (languageName == "ChineseSimplified")
            {
                voicePath = "Audio/Chinese/";
            }
        }

///播放语音
        public void PlayVoice(string voicename)
        {
            if (Voice.enabled)
            {
                // Replaces any voice line already playing, as the single Voice source can hold one
                // clip.
                Voice.clip = Resources.Load<AudioClip>(voicePath +voicename);
                Voice.Play();
            }
        }

        public void StopVoice()
        {
            if (Voice.enabled)
            {
                Voice.Stop();
            }
        }
#region 播放背景音乐
        //主界面
        public void PlayStartBgMusic()
        {
            // The background-music methods all loop their clip on the Music source and restart it
            // from the beginning.
            Music.clip = Resources.Load<AudioClip>("Audio/Sound/main_interface_bgm");
            Music.loop = true;
            Music.Play();
        }

        //宝石游戏
        public void PlayCardGameBgMusic()
        {
            Music.clip = Resources.Load<AudioClip>("Audio/Sound/card_game_bgm");
            Music.loop = true;
            Music.Play();
        }
        //博物馆
        public void PlayMuseumBgMusic()
        {
            Music.clip = Resources.Load<AudioClip>("Audio/Sound/museum_interface_music");
            Music.loop = true;
            Music.Play();
        }

        public void PlaybgMusic(string musicname)
        {
            Music.clip = Resources.Load<AudioClip>("Audio/Sound/" + musicname);
            Music.loop = true;
            Music.Play();
        }
        public void PlayChristmasBGMusic()
        {
            Music.clip = Resources.Load<AudioClip>("Audio/Sound/christmas_train_bgm");
            Music.loop = true;
            Music.Play();
        }
#endregion

#region 播放其他音效
        //播放按钮点击音效
        public void PlayButtonSound()
        {
            if (Sound.loop)
            {
                Sound.loop = false;
            }
            if (Sound.enabled)
            {
                Sound.clip = Resources.Load<AudioClip>("Audio/Sound/button_sound");
                Sound.Play();
            }
        }
        public void PlayWrongButton()
        {
            if (Sound.enabled)
            {
                Sound.loop = false;
                Sound.clip = Resources.Load<AudioClip>("Audio/Sound/wrong");
                Sound.Play();
            }
        }
        //播放回弹音效
        public void PlayOtherSound(string filename)
        {
            if (Sound.enabled)
            {
                Sound.loop = false;
                Sound.clip = Resources.Load<AudioClip>(OtherPath + filename);
                Sound.Play();
            }
        }

		//彩蛋火车谢谢等
        public void PlayTrainSound(string soundname)
        {
            if (Sound.enabled)
            {
                if (Sound.loop == false)
                {
                    // Sets Sound to loop, so this clip repeats until a later call clears loop or
                    // StopMusic stops the source.
                    Sound.loop = true;
                }
                Sound.clip = Resources.Load<AudioClip>(soundPath + soundname);
                Sound.Play();
            }
        }

		//字母音效
        public void PlaywordSound(string soundname)
        {
			if(Sound.enabled)
			{
				if (Sound.isPlaying)
				{
					// Rather than interrupt the busy Sound source, the clip plays on a temporary
					// source.
					StartCoroutine(PlayQuickSound(soundname));
				}
				else
				{
					Sound.loop = false;
					Sound.clip = Resources.Load<AudioClip>(soundPath + soundname);
					Sound.Play();
				}
			}

			
        }


		/// <summary>
		/// Makes a child copy of the AudioPrefab template, plays the clip on it and destroys it
		/// after 1 s, so longer clips are cut off at one second.
		/// </summary>
		IEnumerator PlayQuickSound(string name)
		{
			GameObject temp = Instantiate(go);
			temp.transform.SetParent(transform);
			temp.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>(soundPath + name);
			temp.GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(1);
			Destroy(temp);
        }

		/// <summary>
		/// 播放音乐，不打断播放
		/// </summary>
		/// <param name="name"></param>
		public void PlayMusic(string name)
        {
			if(Sound.enabled)
			{
				// The clip is assigned either way, but Play is called only when Sound is idle, so
				// a clip that is already playing is not restarted.
				Sound.clip = Resources.Load<AudioClip>(soundPath + name);
				if (!Sound.isPlaying)
				{
					Sound.Play();
				}
			}
        }
		/// <summary>
		/// 停止音乐
		/// </summary>
		public void StopMusic()
        {
			// This stops the Sound source, not the Music source used for background music.
			if(Sound.enabled)
			{
				if (Sound.isPlaying)
				{
					Sound.Stop();
				}
			}
        }
#endregion
    }

}
