using System.Collections.Generic;
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.DebugSystem
{
	/// <summary>
	/// 最新のログを画面に出すウィンドウ
	/// 閉じている間もログは集め続ける
	/// </summary>
	public class DebugLogWindow : SceneSingleton<DebugLogWindow>
	{
		[SerializeField]
		private int maxLines = 20;

		private List<string> lines = new List<string>();

		public bool activeSelf
		{
			get { return cachedGameObject.activeSelf; }
		}

		void Awake()
		{
			Application.logMessageReceived += OnLogMessageReceived;
		}

		void OnDestroy()
		{
			Application.logMessageReceived -= OnLogMessageReceived;
		}

		/// <summary>
		/// 最初は閉じておく
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			SetActive(false);
		}

		void OnLogMessageReceived(string condition, string stackTrace, LogType type)
		{
			lines.Add((type == LogType.Log) ? condition : type + ": " + condition);
			if (lines.Count > maxLines) {
				lines.RemoveAt(0);
			}
		}

		void OnGUI()
		{
			foreach (string line in lines.ToArray()) {
				GUILayout.Label(line);
			}
		}
	}
}
