/*
 * Plays background music and sound effects from clips already loaded by ResourceManager, and
 * persists volume settings through UserData. SoundVolume stores each level as a whole percentage
 * and raises its update flag on any change. While that flag is set, SoundManager.Update pushes
 * mute and the volumes to the audio sources. Each clip must be loaded by ResourceManager, then
 * registered with LoadBGM or LoadSE, before PlayBGM or PlaySE can play it. Effects share a pool of
 * four sources.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Resource;
using Client.Framework.Dao;
using Client.Framework.Core;

namespace Client.Framework.Sounds
{	
		[System.Serializable]
		public class SoundVolume
		{
				/// <summary>
				/// The member names, through ToString, are the UserData keys.
				/// </summary>
				private enum SaveKey
				{
						BGMVolume,
						SEVolume,
						VoiceVolume,
						Mute
				}

				/// <summary>
				/// SoundManager.Update applies the levels to its sources on every frame that this
				/// is true.
				/// </summary>
				public bool update = false;

				private float bgm;

				private float se;

				private float voice;

				private bool mute = false;

				public float BGM {
						get {
								return bgm;
						}
						set {
								bgm = value;
								_UpdateBGM ();
						}
				}

				public float Voice {
						get {
								return voice;
						}
						set {
								voice = value;
								_UpdateVoice ();
						}
				}

				public float SE {
						get {
								return se;
						}
						set {
								se = value;
								_UpdateSE ();
						}
				}

				public bool Mute {
						get {
								return mute;
						}
						set {
								mute = value;
								_UpdateMute ();
						}
				}

				/// <summary>
				/// Writes the fields directly rather than through the setters, so nothing is saved
				/// back while reading.
				/// </summary>
				public void Initialize ()
				{
						update = true;
						// Levels are stored as whole percentages, so a saved 75 becomes 0.75. A
						// nonzero mute value means muted.
						bgm = UserData.Instance.GetInt (SaveKey.BGMVolume.ToString (), 0) * 0.01f;
						se = UserData.Instance.GetInt (SaveKey.SEVolume.ToString (), 0) * 0.01f;
						voice = UserData.Instance.GetInt (SaveKey.VoiceVolume.ToString (), 0) * 0.01f;
						mute = UserData.Instance.GetInt (SaveKey.Mute.ToString (), 0) == 0 ? false : true;			
				}

				/// <summary>
				/// Goes through the setters, so each default value is also saved.
				/// </summary>
				public void Reset ()
				{
						BGM = 0.5f;
						Voice = 0.5f;
						SE = 0.5f;
						Mute = false;
				}

				void _UpdateBGM ()
				{
						update = true;
						// The cast truncates, so 0.555 is saved as 55.
						UserData.Instance.SetInt (SaveKey.BGMVolume.ToString (), (int)(bgm * 100), true);
				}

				void _UpdateSE ()
				{
						update = true;
						UserData.Instance.SetInt (SaveKey.SEVolume.ToString (), (int)(se * 100), true);
				}

				void _UpdateVoice ()
				{
						update = true;
						UserData.Instance.SetInt (SaveKey.VoiceVolume.ToString (), (int)(voice * 100), true);
				}

				void _UpdateMute ()
				{
						update = true;
						UserData.Instance.SetInt (SaveKey.Mute.ToString (), mute ? 1 : 0, true);
				}
		}

		public class SoundManager : GameSingleton <SoundManager>
		{
				[SerializeField]
				string SoundBasePath = "Sounds";

				[SerializeField]
				string BGMPath = "BGM";

				[SerializeField]
				string SEPath = "SE";

				/// <summary>
				/// Size of the sound effect source pool.
				/// </summary>
				[SerializeField]
				const int SEBankCount = 4;

				AudioSource BGMsource;

				public string currentBGM = string.Empty;

				AudioSource[] SEsources = new AudioSource[SEBankCount];

				int[] seIntervals;

				public SoundVolume volume = new SoundVolume ();

				Dictionary<string , AudioClip> BGM = new Dictionary<string, AudioClip> ();

				Dictionary <string , AudioClip> SEClip = new Dictionary<string, AudioClip> ();

				#region BGM

				public string GetBGMPath (string file)
				{
						return System.IO.Path.Combine (SoundBasePath, System.IO.Path.Combine (BGMPath, file));
				}

				public void LoadBGM (params string[] files)
				{
						foreach (string file in files) {
								if (!BGM.ContainsKey (file)) {
										// ResourceManager.Get returns null for a path it has not
										// loaded. That null is stored here, and because the key
										// now exists, later calls do not fetch the clip again.
										BGM [file] = GameSingleton <ResourceManager>.Instance.Get <AudioClip>(GetBGMPath (file));
								}
						}
				}

				public void PlayBGM (string file, bool force = false)
				{
						// Replaying the current clip is ignored unless force is set. A name never
						// registered with LoadBGM throws KeyNotFoundException.
						if (!force && BGMsource.clip == BGM [file]) {
								return;
						}
						currentBGM = file;
						BGMsource.clip = BGM [file];
						BGMsource.Play ();
				}

				public void StopBGM ()
				{
						BGMsource.Stop ();
						BGMsource.clip = null;
				}
				#endregion

				#region SE
				public string GetSEPath (string file)
				{
						return System.IO.Path.Combine (SoundBasePath, System.IO.Path.Combine (SEPath, file));
				}

				public void LoadSE (params string[] se_files)
				{
						foreach (string se_file in se_files) {
								if (!SEClip.ContainsKey (se_file)) {
										SEClip [se_file] = GameSingleton <ResourceManager>.Instance.Get <AudioClip> (GetSEPath (se_file));
								}
						}
				}

				public void PlaySE (string file)
				{
						// Takes the first idle source. If all four are playing, the effect is not
						// played.
						foreach (AudioSource soure in SEsources) {
								if (!soure.isPlaying) {
										soure.clip = SEClip [file];
										soure.Play ();
										return;
								}				
						}
				}

				public void StopSE ()
				{
						foreach (AudioSource source in SEsources) {
								source.Stop ();
								source.clip = null;	
						}
				}
				#endregion

				void Start ()
				{
						// The play and stop methods use these sources, so they only work after
						// Start has run.
						BGMsource = transform.gameObject.AddComponent <AudioSource> ();
						BGMsource.loop = true;
						seIntervals = new int[SEsources.Length];
						for (int i = 0; i < SEsources.Length; ++i) {
								SEsources [i] = transform.gameObject.AddComponent <AudioSource> ();
						}
				}

				void Update ()
				{
						for (int i = 0; i < SEsources.Length; ++i) {
								seIntervals [i]--;
								if (seIntervals [i] <= 0) {
										seIntervals [i] = 0;
								}
						}
						// Mute applies to every source. The BGM level goes to the music source and
						// the SE level goes to the effect pool.
						if (volume.update) {
								BGMsource.mute = volume.Mute;
								foreach (AudioSource source in SEsources) {		
										source.mute = volume.Mute;
								}
								BGMsource.volume = volume.BGM;
								foreach (AudioSource source in SEsources) {		
										source.volume = volume.SE;
								}
						}
				}
		}
}
