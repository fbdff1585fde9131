/*
 * Defines the root master, whose records each name one game master and its version; MasterManager
 * loads the listed masters by these names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Client.Framework.Dao.Master
{
	public class RootMaster : MasterBase<RootMasterModel>
	{
		public RootMaster( System.Collections.IList list):base(list){}
	}

	/// <summary>
	/// RootMasterのModelは全部のマスターデータを
	/// リストとして持ってるだけ
	/// </summary>
	public class RootMasterModel : ModelBase
	{
		public RootMasterModel()
		{}

		public string master_name{get;set;}
		public int version{get;set;}
	}
}
