/*
 * Keeps the list of character ids and persists it as one comma-separated string under the IdList
 * key; ids 0 and 2 become "0,2". The constructor parses a stored string into idList. AddId and
 * DeleteId change the list, re-encode it and save it at once.
 */
using System;
using Client.Game.Model;
using Client.Framework.Dao;
using Client.Framework.Core;
using System.Collections.Generic;
using System.Linq;

namespace Client.Game.Model
{
    /// <summary>
    /// リスのIDリスト情報を定義
    /// </summary>
    public class IdListModel
    {
        public enum SaveKey
        {
            IdList,
        }

        public List<int> idList = new List<int>();
        public string idListData;

        public IdListModel(string list)
        {
            this.idListData = list;
            if (!string.IsNullOrEmpty(list))
            {
                _Deploy();
            }
        }

        public void AddId(int id)
        {
            // A duplicate id returns here, so nothing is re-encoded or saved.
            if (idList.Contains(id))
            {
                return;
            }
            idList.Add(id);

            _Convert();
            this.Save();
        }

        public void DeleteId(int id)
        {
            if (!idList.Contains(id))
            {
                return;
            }
            idList.Remove(id);

            _Convert();
            this.Save();
        }

        static public IdListModel Load()
        {
            return new IdListModel(UserData.Instance.GetString(SaveKey.IdList.ToString()));
        }

        public void Save()
        {
            UserData.Instance.SetString(SaveKey.IdList.ToString(), idListData, true);
        }

        private void _Convert()
        {
            // An empty list becomes an empty string, which the constructor treats as no ids.
            if (idList.Count > 0)
            {
                string[] ids = idList.Select((id) => id.ToString()).ToArray();
                idListData = string.Join(",", ids);
            }
            else
            {
                idListData = string.Empty;
            }
        }

        private void _Deploy()
        {
            idList.Clear();

            if (!string.IsNullOrEmpty(idListData))
            {
                string[] idsStr = idListData.Split(',');
                // Each piece must parse as an int. A stray or trailing comma leaves an empty
                // piece, and int.Parse throws on it.
                idsStr.ToList().ForEach(idStr => idList.Add(int.Parse(idStr)));
            }
        }
    }
}
