/*
 * Plays a three-frame animation on both the UI Image and the SpriteRenderer components and checks,
 * step by step, how Once, Loop and Return play modes move through frames. LoadSheet registers
 * blank sprites under a sheet path and has ResourceManager load them, which TiledMapTests reuses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Client.Framework.Core;
using Client.Framework.Resource;
using Client.Framework.View;
using Client.Game.Model;

namespace Game.Tests
{
	public class SpriteAnimationTests : EngineTest
	{
		// Registers a sprite sheet of blank sprites and has ResourceManager load it, as the game does before drawing.
		internal static void LoadSheet(string sheet, params string[] names)
		{
			foreach (string name in names) {
				// The texture content does not matter; only the sprite name is read back.
				Sprite sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
				sprite.name = name;
				Resources.Register(sheet, sprite);
			}
			GameSingleton<ResourceManager>.Instance.LoadSpriteSheets(sheet);
			// Gives the load a tenth of a second to finish before any sprite is asked for.
			Run(0.1f);
		}

		// The sprite shown after Play and after each of seven frame steps; a Once animation calls back when it ends.
		[Theory]
		[InlineData(true, SpriteAnimationModel.PlayType.Once, "0,1,2,2,2,2,2,2", 1)]
		[InlineData(true, SpriteAnimationModel.PlayType.Loop, "0,1,2,0,1,2,0,1", 0)]
		[InlineData(true, SpriteAnimationModel.PlayType.Return, "0,1,2,1,0,1,2,1", 0)]
		[InlineData(false, SpriteAnimationModel.PlayType.Once, "0,1,2,2,2,2,2,2", 0)]
		[InlineData(false, SpriteAnimationModel.PlayType.Loop, "0,1,2,0,1,2,0,1", 0)]
		[InlineData(false, SpriteAnimationModel.PlayType.Return, "0,1,2,1,0,1,2,1", 0)]
		public void FramesStepByPlayType(bool image, SpriteAnimationModel.PlayType type, string expected, int completed)
		{
			LoadSheet("Sprites/Fire", "0", "1", "2");
			// Frame time 0.1 matches each 0.1-second step below, so every step moves exactly one
			// frame.
			var model = new SpriteAnimationModel("fire", 0.1f, type, "0", "1", "2");
			int calls = 0;
			Action<float> step;
			Func<Sprite> current;
			if (image) {
				var anim = new GameObject("Image", typeof(RectTransform), typeof(Image)).AddComponent<ImageAnimation>();
				anim.SetSpriteSheetFile("Sprites/Fire");
				anim.SetAnimation("fire", model);
				// Only this path passes a completion callback, so the SpriteAnimation rows expect
				// zero calls.
				anim.Play("fire", () => calls++);
				step = anim.OnUpdate;
				current = () => anim.cachedImage.sprite;
			} else {
				var anim = new GameObject("Sprite").AddComponent<SpriteAnimation>();
				anim.spriteSheetFile = "Sprites/Fire";
				anim.SetAnimation("fire", model);
				anim.Play("fire");
				step = anim.OnUpdate;
				current = () => anim.cachedSpriteRenderer.sprite;
			}
			// The first entry is the frame Play shows before any step, frame 0.
			var shown = new List<string> { current().name };
			for (int i = 0; i < 7; i++) {
				step(0.1f);
				shown.Add(current().name);
			}
			Assert.Equal(expected, string.Join(",", shown));
			Assert.Equal(completed, calls);
		}
	}
}
