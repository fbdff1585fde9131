/*
 * Keeps named timers measured in the Unix time from Utility.GetUnixTime and saves them through
 * UserData so they outlast a restart. Each key is stored as four entries named by a SaveKey prefix
 * plus the key, and it is also listed in one comma-joined key list. Initialize rebuilds the
 * in-memory dictionary from that list, so saved keys are only known after it runs. SetOnce and
 * SetRepeat create or overwrite a timer and save it. GetProgress counts the whole intervals that
 * have passed, moves the start time on by them, and clears the timer once its finish time is
 * reached; ForceUpdate runs that for every key and raises onFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.Dao
{
    internal class ProgressTimer : GameSingleton<ProgressTimer>
    {
        /// <summary>
        /// Once reports a single count when its finish time arrives; Repeat counts every interval
        /// that passes after its start time.
        /// </summary>
        private enum ProgressType
        {
            Once,   //  1回だけ
            Repeat, //  繰り返し
        }

        /// <summary>
        /// Each name is used as a prefix, as in "ProgressStartTime" + key, so every timer gets its
        /// own entries; KeyList is the one entry that holds all keys.
        /// </summary>
        enum SaveKey
        {
            KeyList,
            ProgressType,
            ProgressFinishTime,
            ProgressStartTime,
            ProgressInterval,

            ProgressMax,
            ProgressCurrent,
        }

        /// <summary>
        /// Times are Unix time values. For a one-shot the interval is 0, and for a repeat a
        /// finishTime of 0 means it never ends.
        /// </summary>
        private class ProgressWork
        {
            public ProgressType type;
            public Int64 finishTime;
            public Int64 startTime;
            public float interval;

            public ProgressWork(ProgressType type, Int64 startTime, Int64 finishTime, float interval)
            {
                this.type = type;
                this.startTime = startTime;
                this.finishTime = finishTime;
                this.interval = interval;
            }
        }

        /// <summary>
        /// Holds the loaded timers by key and is kept in step with the saved entries by Set*,
        /// ClearKey and GetProgress.
        /// </summary>
        private Dictionary<string, ProgressWork> _progressDict = new Dictionary<string, ProgressWork>();
        /// <summary>
        /// Starts with an empty handler, so raising the event with no subscribers does not hit a
        /// null delegate.
        /// </summary>
        public event Action<string, int> onFinished = (key, progress) => { };

        /// <summary>
        /// The list is comma-joined, so a key that contains a comma would be read back as two keys.
        /// </summary>
        public void AddKeyList(string key)
        {
            var keyListString = UserData.Instance.GetString(SaveKey.KeyList.ToString());
            var keyArr = keyListString.Split(',');

            if (keyArr.ToList().Any(str => str == key)) return;

            // An empty saved list splits into [""], so the key is stored on its own rather than as
            // ",key".
            if (keyArr.Length == 0 || string.IsNullOrEmpty(keyArr[0])) {
                UserData.Instance.SetString(SaveKey.KeyList.ToString(), key, true);
            }
            else {
                var keyList = keyArr.Concat(new string[]{ key }).ToArray();
                var keyListStr = string.Join(",",keyList);

                UserData.Instance.SetString(SaveKey.KeyList.ToString(), keyListStr, true);
            }
        }

        public void DeleteKeyList(string key)
        {
            var keyListString = UserData.Instance.GetString(SaveKey.KeyList.ToString());
            var keyArr = keyListString.Split(',');

            // No write happens when the key is absent. Removing the last key saves an empty
            // string, which Initialize treats as having no timers.
            if (keyArr.ToList().Any(str => str == key) == false) return;
            var keyList = keyArr.ToList().Where(str => str != key).ToArray();
            var keyListStr = string.Join(",",keyList);

            UserData.Instance.SetString(SaveKey.KeyList.ToString(), keyListStr, true);
        }

        /// <summary>
        /// キーを削除
        /// </summary>
        /// <param name="key">Key.</param>
        public void ClearKey(string key)
        {
            // Acts only on keys already in the dictionary, so a saved key that Initialize has not
            // loaded stays in storage. Otherwise it deletes the four per-key entries, the
            // dictionary entry and the key's place in the key list.
            if (_progressDict.ContainsKey(key))
            {
                UserData.Instance.DeleteKey(SaveKey.ProgressType.ToString() + key);
                UserData.Instance.DeleteKey(SaveKey.ProgressFinishTime.ToString() + key);
                UserData.Instance.DeleteKey(SaveKey.ProgressStartTime.ToString() + key);
                UserData.Instance.DeleteKey(SaveKey.ProgressInterval.ToString() + key);

                _progressDict.Remove(key);
                DeleteKeyList(key);
            }
        }

        public void Initialize()
        {
            string keyListString = UserData.Instance.GetString(SaveKey.KeyList.ToString());
            // A missing or empty key list means no timers to restore.
            if (string.IsNullOrEmpty(keyListString)) return;

            string[] keyArr = keyListString.Split(',');
            keyArr.ToList().ForEach(key => {
                if (string.IsNullOrEmpty(key) == false)
                {
                    string progressType = UserData.Instance.GetString(SaveKey.ProgressType.ToString() + key);
                    // Enum.Parse throws if the saved type entry is missing or is not a
                    // ProgressType name, so the key list and the per-key entries must stay in
                    // step.
                    ProgressType type = (ProgressType)Enum.Parse(typeof(ProgressType), progressType);
                    // Start and finish times were saved with SetInt as int, so they come back as
                    // those truncated values widened to Int64.
                    Int64 finishTime = UserData.Instance.GetInt(SaveKey.ProgressFinishTime.ToString() + key, 0);
                    Int64 startTime = UserData.Instance.GetInt(SaveKey.ProgressStartTime.ToString() + key, 0);
                    float interval = UserData.Instance.GetFloat(SaveKey.ProgressInterval.ToString() + key);
                    // Assigning through the indexer means a second Initialize replaces entries
                    // instead of throwing on duplicates.
                    _progressDict[key] = new ProgressWork(type, startTime, finishTime, interval);
                }
            });
        }

        /// <summary>
        /// 1回だけのタイマー開始
        /// </summary>
        public void SetOnce(string key, Int64 interval) {
            Int64 currenTime = Utility.GetUnixTime ();
            // For example, now 1000 and interval 300 give finish 1300. The interval field is saved
            // as 0 because a one-shot only uses finishTime.
            Int64 finishTime = currenTime + interval;

            // An existing timer becomes the one-shot that is saved below.
            if (_progressDict.ContainsKey(key)) {
                // 更新
                _progressDict[key] = new ProgressWork(ProgressType.Once, currenTime, finishTime, 0);
            }
            else {
                // 新規作成
                _progressDict[key] = new ProgressWork(ProgressType.Once, currenTime, finishTime, 0);
                // Only new keys are added to the saved list. AddKeyList also ignores keys already
                // listed.
                AddKeyList(key);
            }

            // Writes all four per-key entries, including for an existing key.
            SaveUserData(key, ProgressType.Once, currenTime, finishTime, 0.0f);
        }

        /// <summary>
        /// 繰り返しタイマー開始
        /// </summary>
        public void SetRepeat(string key, Int64 totalTime, float interval) {
			Int64 currenTime = Utility.GetUnixTime ();
            // A totalTime of 0 stores finishTime 0. GetProgress's "0 <" and "> 0" checks skip that
            // value, so such a repeat timer never clears itself.
            Int64 finishTime = totalTime == 0 ? 0 : currenTime + totalTime;

            if (_progressDict.ContainsKey(key)) {
                // 更新
                _progressDict[key].interval = interval;
                _progressDict[key].startTime = currenTime;
                _progressDict[key].finishTime = finishTime;
            }
            else {
                // 新規作成
                _progressDict[key] = new ProgressWork(ProgressType.Repeat, currenTime, finishTime, interval);
                AddKeyList(key);
            }

            // Both branches save the full entry with type Repeat.
            SaveUserData(key, ProgressType.Repeat, currenTime, finishTime, interval);
        }

        /// <summary>
        /// 設定されたタイマーの数を取得
        /// </summary>   
        public int GetProgressCount ()
        {
            return _progressDict.Count;
        }

        /// <summary>
        /// インデックスでキー取得
        /// </summary>
        public string GetProgressKeyByIndex(int index) 
        {
            var indx = 0;
            // Follows the dictionary's enumeration order. An index past the end returns an empty
            // string.
            foreach (var key in _progressDict.Keys) {
                if (index == indx ++) {
                    return key;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 時間を取得
        /// </summary> 
        public int GetProgress(string key) {
			// The dictionary indexer throws for a key that is not loaded, so callers pass only
			// keys from this dictionary.
			Int64 currentTime = Utility.GetUnixTime ();

			// Clamps the clock at the finish time so intervals after the end are not counted. For
			// example, finish 1300 read at 1500 is counted as of 1300.
			if (0 < _progressDict[key].finishTime && _progressDict[key].finishTime < currentTime) {
				currentTime = _progressDict[key].finishTime;
			}

            int diff = GetDiffCount(_progressDict[key], currentTime);

            if (diff > 0) {
                // Moves on by the counted intervals, so leftover time counts toward the next one:
                // a 60 s interval read at 150 s gives 2 and restarts at 120 s.
                UpdateWork(_progressDict[key], key, diff);
            }

            // Once the finish time is reached, the timer is removed from memory and storage. A
            // one-shot therefore returns 1 exactly once and then disappears.
            if (_progressDict[key].finishTime > 0 && _progressDict[key].finishTime <= currentTime)
            {
                ClearKey(key);
            }

            // For a repeat this is the number of whole intervals since the previous start; for a
            // one-shot it is 1 or 0.
            return diff;
        }

        public void ForceUpdate()
        {
            // Public entry point that evaluates every timer and raises onFinished.
            Update();
        }

        /// <summary>
        /// 毎フレーム時間を計算している
        /// </summary>
        private void Update()
        {
            // Copies the keys first because GetProgress can call ClearKey, and removing from the
            // dictionary while enumerating it would throw.
            var keyList = new List<string> (_progressDict.Keys);
            foreach (var key in keyList) {
                var diff = GetProgress (key);
                if (diff > 0)
                {
                    // Passes the key and the count of intervals or the one-shot's 1.
                    onFinished(key, diff);
                }
            }
        }

        /// <summary>
        /// 経過時間を計算
        /// </summary>
        private int GetDiffCount(ProgressWork work, Int64 currentTime) 
        {
            if (work == null) return 0;
            // A one-shot counts 1 once its finish time has come.
            if (work.type == ProgressType.Once) return work.finishTime <= currentTime ? 1 : 0;
            // Counts whole intervals since the start time: start 1000, now 1150, interval 60 give
            // 150 / 60 = 2.5, which floors to 2.
            var elapsed = (float)(currentTime - work.startTime);
            return (int) Mathf.Floor(elapsed / work.interval);
        }

        /// <summary>
        /// タイマーワークを更新
        /// </summary>
        private void UpdateWork(ProgressWork work, string key, int count) 
        {
            if (work == null) return;

            // Moves the start forward by whole intervals only: 1000 + 2 × 60 = 1120, so the
            // remaining 30 s count toward the next interval.
            Int64 startTime = work.startTime + (Int64)(count * work.interval);
            work.startTime = startTime;

            // Only the start time changes here, so only that entry is rewritten.
            UpdateSaveUserData(key, startTime);
        }

        /// <summary>
        /// UserDataに保存
        /// </summary>
        private void SaveUserData(string key, ProgressType type, Int64 startTime, Int64 finishTime, float interval)
        {
            // 初回はすべてのデータを保存
            // タイマーの種類
            UserData.Instance.SetString(SaveKey.ProgressType.ToString() + key, type.ToString(), true);
            // 終了時間
            UserData.Instance.SetInt( SaveKey.ProgressFinishTime.ToString() + key, (int)finishTime, true );
            // 開始時間
            UserData.Instance.SetInt( SaveKey.ProgressStartTime.ToString() + key, (int)startTime, true );
            // 繰り返しのときの間隔
            UserData.Instance.SetFloat(SaveKey.ProgressInterval.ToString() + key, interval, true);
        }

        /// <summary>
        /// UserDataに保存(開始時間のみ更新)
        /// </summary>
        private void UpdateSaveUserData(string key, Int64 startTime)
        {
            // 開始時間
            UserData.Instance.SetInt( SaveKey.ProgressStartTime.ToString() + key, (int)startTime, true );
        }

    }
}
