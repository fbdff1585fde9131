/*
 * Update adds up frame time and, once interval seconds pass, shows a random recommendation unless
 * another registered dialog is open. Initialize fills the list from the recommend master and takes
 * the interval from the first record. With no master or no records nothing loads and Update stays
 * idle. Returning from pause restarts the timer.
 */
using System.Linq;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Framework.View;
using Client.Framework.Native;
using Client.Game.Dialog;
using Client.Game.Model;
using Client.Game.Model.Master;
using UnityEngine;
using System.Collections.Generic;

namespace Client.Framework.Ad
{
	/// <summary>
	/// Loads cross-promotion records from master data and shows another app in the dialog each
	/// interval. Start reads the masters when they are already loaded; Boot calls Initialize when
	/// they load later.
	/// </summary>
	public class RecommendManager : SceneSingleton<RecommendManager>
	{
		[SerializeField]
		private string bundleId = "com.obvotix.Fox";

		[SerializeField]
		private YesNoDialog dialog;

		private IDialog otherDialog;

		private int counter = 0;
		private bool loaded = false;
		private float timer = 0.0f;
		private float interval = 0;
		private string beforeId = null;
		private int totalCount = 0;

		private List<RecommendModel> modelList = new List<RecommendModel>();

		void Start()
		{
			if (MasterManager.Instance.Loaded) {
				Initialize();
			}
		}

		void Update()
		{	
			if (!loaded) {
				return;
			}
			timer += Time.deltaTime;
			if (timer < interval) {
				return;
			}
			timer = 0.0f;
			// If the other dialog is busy, this round is skipped; the timer was already reset, so
			// the next try comes a full interval later.
			if (otherDialog == null || !otherDialog.IsActive()) {
				Show();
			}
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus) {
				return;
			}
			counter = 0;
			timer = 0.0f;
		}

		public void Initialize()
		{
			Debug.Log ("RecomendManager.Initialze...");
			RecommendMaster master = MasterManager.Instance.Get<RecommendMaster>();
			if(master == null) return;
			modelList = master.GetAllRecord<RecommendModel>();
			
			if(modelList.Count <= 0) return;
			loaded = true;
			
			counter = 0;
			interval = modelList[0].lot;
			Debug.Log ("Loaded interval:" + interval);
		}

		public void SetOtherDialog(IDialog dialog)
		{
			otherDialog = dialog;
		}

		public void Show()
		{
			// このアプリと前回出したもの以外から1つ選ぶ
			List<RecommendModel> list = modelList.Where(m => m.bundle_id != bundleId && m.bundle_id != beforeId).ToList();
			// Example: records for this app, B and C, with B shown last, leave only C; when
			// nothing remains the call does nothing.
			if (list.Count <= 0) {
				return;
			}
			RecommendModel model = list[Random.Range(0, list.Count)];
			beforeId = model.bundle_id;
			dialog.Show("おすすめ", model.text, () =>
			{
				dialog.Hide();
				// Yes opens the record's Android store link.
				Application.OpenURL(model.android_url);
			}, () =>
			{
				dialog.Hide();
			});
		}

	}
}
