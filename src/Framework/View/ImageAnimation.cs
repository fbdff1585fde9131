/*
 * Plays frame-by-frame sprite animations on a UI Image. SetAnimation registers models by key, Play
 * picks one and shows frame 0, and OnUpdate advances frames once the model's interval has built
 * up; the owner must call OnUpdate each frame with the elapsed seconds. Sprites come from
 * ResourceManager by sheet file and frame name, so SetSpriteSheetFile has to be called before
 * Play.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Client.Framework.Core;
using Client.Framework.Resource;
using Client.Game.Model;

namespace Client.Framework.View
{
public class ImageAnimation : UIImageBehaviour
{
	public string currentMotionKey { get; private set; }

	public float interval { get; private set; }

	public int currentIncrement { get; private set; }

	public int currentFrame { get; private set; }

	private SpriteAnimationModel currentAnimationModel;

	private string spriteSheetFile;

	public void SetSpriteSheetFile( string file )
	{
		spriteSheetFile = file;
	}

	Dictionary<string, SpriteAnimationModel> animationDict = new Dictionary<string, SpriteAnimationModel>();

	public void SetAnimation( string key, SpriteAnimationModel motion )
	{
		// An existing key keeps its first model; later registrations under that key are ignored.
		if( !animationDict.ContainsKey( key ) ) {
			animationDict[key] = motion;
		}
	}

	private Action onCompleted;

	public void Play( string key, Action<string> onKeyFrame, Action onCompleted )
	{
		Play ( key, onCompleted );
	}

	public void Play( string key, Action onCompleted )
	{
		// Play(key) clears onCompleted, so the callback has to be stored after that call, as it is
		// here.
		Play( key );
		this.onCompleted = onCompleted;
	}

	public void Play( string key )
	{
		if( !animationDict.ContainsKey( key ) ) {
			return;
		}

		if( animationDict[key].spriteNameList.Count == 0 ) {
			return;
		}

		currentMotionKey = key;
		currentFrame = 0;
		currentIncrement = 1;
		currentAnimationModel = animationDict[key];
		onCompleted = null;
		UpdateSprite();
	}

	public void OnUpdate( float spf )
	{
		if( currentAnimationModel == null ) {
			return;
		}

		// Play does not reset interval, so time left over from a previous animation counts toward
		// the first step.
		interval += spf;

		if( interval < currentAnimationModel.interval ) {
			return;
		}
		// Leftover time is dropped, so each call advances at most one frame.
		interval = 0.0f;
		currentFrame += currentIncrement;

		if( currentFrame < 0 || currentAnimationModel.spriteNameList.Count <= currentFrame ) {	

			switch( currentAnimationModel.playType ) {
				case SpriteAnimationModel.PlayType.Once:
					// Clearing the model stops further updates and leaves the last frame on
					// screen.
					currentAnimationModel = null;
					if( onCompleted != null ) {
						onCompleted();
					}
				    break;
				case SpriteAnimationModel.PlayType.Loop:
					currentFrame = 0;
					UpdateSprite();
				    break;
				case SpriteAnimationModel.PlayType.Return:
					currentIncrement = -currentIncrement;
					// Reverses direction and steps back past the end frame; for example, with 4
					// frames the sequence is 0,1,2,3,2,1,0,1.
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
		var sprite = GameSingleton<ResourceManager>.Instance.GetSprite( spriteSheetFile, currentAnimationModel.spriteNameList[ currentFrame ] );
		SetImage (sprite);
	}


}
}
