/*
 * Frame-by-frame sprite animation built on the TiledView base. Models are registered by key, Play
 * starts one at frame 0, and OnUpdate steps one frame each time the model's interval is reached;
 * the owner calls OnUpdate with the elapsed seconds. Each frame's sprite is fetched from
 * ResourceManager using the base class's spriteSheetFile and the frame's name. A Once model stops
 * at its end, Loop restarts at frame 0, and Return bounces between the two ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Client.Framework.Core;
using Client.Framework.Resource;
using Client.Game.Model;

namespace Client.Framework.View
{
public class SpriteAnimation : Client.Game.View.Map.TiledView
{
	public string currentMotionKey { get; private set; }

	public float interval { get; private set; }

	public int currentIncrement { get; private set; }

	public int currentFrame { get; private set; }

	private SpriteAnimationModel currentAnimationModel;

	Dictionary<string, SpriteAnimationModel> animationDict = new Dictionary<string, SpriteAnimationModel>();

	public void SetAnimation( string key, SpriteAnimationModel motion )
	{
		// The first model registered under a key is kept.
		if( !animationDict.ContainsKey( key ) ) {
			animationDict[key] = motion;
		}
	}

	public void Play( string key )
	{
		if( !animationDict.ContainsKey( key ) ) {
			return;
		}

		// An empty frame list is rejected so that UpdateSprite never indexes into an empty list.
		if( animationDict[key].spriteNameList.Count == 0 ) {
			return;
		}

		currentMotionKey = key;
		currentFrame = 0;
		currentIncrement = 1;
		currentAnimationModel = animationDict[key];
		// interval is not reset here, so time carried over from the previous animation counts
		// toward the first step.
		UpdateSprite();
	}
	
	public void OnUpdate( float spf )
	{
		if( currentAnimationModel == null ) {
			return;
		}

		interval += spf;

		if( interval < currentAnimationModel.interval ) {
			return;
		}
		// Leftover time is discarded, so each call advances at most one frame.
		interval = 0.0f;
		currentFrame += currentIncrement;

		if( currentFrame < 0 || currentAnimationModel.spriteNameList.Count <= currentFrame ) {	

			switch( currentAnimationModel.playType ) {
				case SpriteAnimationModel.PlayType.Once:
					// Clearing the model stops updates and leaves the last frame shown; there is
					// no completion callback here.
					currentAnimationModel = null;
				    break;
				case SpriteAnimationModel.PlayType.Loop:
					currentFrame = 0;
					UpdateSprite();
				    break;
				case SpriteAnimationModel.PlayType.Return:
					// Reverses and steps back past the end frame; for example, with 3 frames the
					// sequence is 0,1,2,1,0.
					currentIncrement = -currentIncrement;
					currentFrame = Mathf.Clamp( currentFrame + currentIncrement * 2, 0, currentAnimationModel.spriteNameList.Count - 1 );
					UpdateSprite();
					break;
			}
		}else{
			UpdateSprite();
		}
	}

	private void UpdateSprite()
	{
		Debug.Log ( "spriteSheetFile:" + spriteSheetFile + "frame:" + currentFrame + " / sprite:"+ currentAnimationModel.spriteNameList[ currentFrame ] );
		var sprite = Client.Framework.Core.GameSingleton<ResourceManager>.Instance.GetSprite( spriteSheetFile, currentAnimationModel.spriteNameList[ currentFrame ] );
		UpdateSprite( sprite );
	}
}
}
