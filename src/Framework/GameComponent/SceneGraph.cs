/*
 * Indexes the direct child layers of the scene graph object by name and reparents objects under
 * them. The index is built lazily on the first Get or AddObject call and is never rebuilt
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Core;

namespace Client.Framework.GameComponent
{
public class SceneGraph : SceneSingleton<SceneGraph>
{

	bool initialized = false;
	Dictionary <string, Transform> graphs = new Dictionary<string, Transform>();


	/// <summary>
	/// 直接ここを叩かなければいけないのは終了処理の系統が分かっていないため
	/// </summary>
	void Initialize()
	{
		if (initialized) {
			return;
		}

		initialized = true;
		// GetComponentInChildren checks this object first, so this is its own transform; the loop
		// then walks only the direct children, and the first child with a given name wins.
		Transform parent = GetComponentInChildren<Transform>();

		foreach(Transform graph in parent){
			if(!graphs.ContainsKey(graph.name)){
				graphs[graph.name] = graph;
			}else{
				Debug.LogWarning(string.Format("SceneGraph内に同一名[{0}]が存在します", graph.name));
			}
		}
	}



	public Transform Get( string layerName )
	{
		Initialize();

		if (graphs.ContainsKey (layerName)) {
			return graphs [layerName];
		}

		Debug.Assert (false, string.Format ("Layer[{0}]はSceneGraphにありません", layerName));
		return null;
	}

	public void AddObject( string graphName, GameObject gameObject )
	{
		Initialize();
	
		// An unknown name is ignored without a warning, and the object stays where it was.
		if( graphs.ContainsKey( graphName ) ) {
			gameObject.transform.SetParent( graphs[graphName].transform );
		}
	}
}
}
