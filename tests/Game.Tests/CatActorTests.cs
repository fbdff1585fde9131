/*
 * Plays one cat through a whole session on the stub engine: a cat prefab is put together from
 * plain GameObjects, initialized into ObjectManager, and then driven frame by frame through
 * Frames, which steps the engine and the manager together while the test records the states the
 * cat passes through. Fixed Random seeds and clip lengths fixed at registration make the idle
 * picks, walks, eating and touch reaction repeat the same way on every run. The phases share one
 * scene and one cat, so each relies on what the previous one left behind: idle after walking, a
 * landed food, idle again before the touch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Client.Framework.Actor;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Framework.View;
using Client.Game;
using Client.Game.Actor;
using Client.Game.Model;
using Client.Game.View;

namespace Game.Tests
{
	public class CatActorTests : EngineTest
	{
		static GameObject Child(GameObject parent, string name, params System.Type[] components)
		{
			var go = new GameObject(name, components);
			go.transform.SetParent(parent.transform);
			return go;
		}

		// The cat prefab: CatActor and CatView at the root, the collider and the animation on a child, and the
		// CatParamView prefab the view puts on the canvas.
		static CatActor BuildCat()
		{
			var param = new GameObject("CatParam", typeof(RectTransform));
			var paramView = param.AddComponent<CatParamView>();
			foreach (string f in new[] { "nameText", "weightText", "hungryText", "stressText" }) {
				// Each Text child is named after the CatParamView field it fills, which lets the
				// later GameObject.Find calls look it up by that name.
				Host.Scenes.Set(paramView, f, Child(param, f, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
			}
			foreach (string f in new[] { "nameObject", "paramObject", "hungryGuageSprite", "stressGuageSprite" }) {
				GameObject go = Child(param, f, typeof(RectTransform));
				// Fields ending in Object receive the GameObject itself; the gauge fields receive
				// its Transform.
				Host.Scenes.Set(paramView, f, f.EndsWith("Object") ? (object)go : go.transform);
			}
			// Registering turns the CatParam tree into a prefab and removes it from
			// Engine.objects, so GameObject.Find in the test can only reach a copy made from it,
			// never these originals.
			Resources.Register("Prefabs/CatParam", param);

			var cat = new GameObject("Cat");
			// The collider sits on the same child that scaleTransform points to, and the touch at
			// the end aims at that child's screen position.
			GameObject body = Child(cat, "model", typeof(BoxCollider), typeof(LegacyAnimationObserver));
			body.GetComponent<BoxCollider>().size = new Vector3(200f, 200f, 200f);
			var view = cat.AddComponent<CatView>();
			Host.Scenes.Set(view, "paramViewPrefab", param);
			view.animation = body.GetComponent<LegacyAnimationObserver>();
			view.paramTransform = Child(cat, "param").transform;
			view.scaleTransform = body.transform;
			var actor = cat.AddComponent<CatActor>();
			actor.catView = view;
			return actor;
		}

		// Frames with the scene's ObjectManager update; the cat's states in the order seen.
		static List<string> Frames(CatActor cat, float seconds)
		{
			var seen = new List<string>();
			// The float sum of 0.05 steps can drift, so a span gives about seconds / 0.05 frames;
			// a span of 0.05 gives exactly one, because t is 0 only on the first pass.
			for (float t = 0f; t < seconds; t += 0.05f) {
				Engine.Step(0.05f);
				ObjectManager.Instance.OnUpdate();
				string name = cat.state.stateName;
				// Only changes are kept, so frames Idle, Idle, Move, Move, Idle come out as
				// CatIdle, CatMove, CatIdle.
				if (seen.Count == 0 || seen[seen.Count - 1] != name) seen.Add(name);
			}
			return seen;
		}

		/// <summary>
		/// Checks that the expected states occur in seen as a subsequence, in order but with any
		/// other states allowed between them; for seen CatIdle, CatMove, CatEat, CatIdle and
		/// expected CatMove, CatIdle, i reaches 2 and the check passes. The failure message lists
		/// every state seen.
		/// </summary>
		static void AssertInOrder(List<string> seen, params string[] states)
		{
			int i = 0;
			foreach (string s in seen) {
				if (i < states.Length && s == states[i]) i++;
			}
			Assert.True(i == states.Length, string.Join(",", seen));
		}

		[Fact]
		public void CatIdlesWalksEatsThrownFoodAndReactsToTouch()
		{
			foreach (string clip in new[] { "idle", "idle2", "walk", "run", "eat", "touch", "touch2", "death" }) {
				AnimationClipRegistry.Register(clip, 0.5f);
			}
			Random.seed = 3;
			UserData.Instance.AllClear();
			// Tagged MainCamera so Camera.main finds it; at height 1000, rotated 90 degrees about
			// x, it looks straight down at the field, which the screen projection of the touch
			// relies on.
			var camera = new GameObject("Camera", typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 1000f, 0f);
			camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			camera.GetComponent<Camera>().orthographicSize = 2000f;
			var field = new GameObject("Field");
			var canvas = new GameObject("Canvas", typeof(RectTransform));

			CatActor cat = BuildCat();
			var model = new CharactorParamModel(0, "タマ", GameConfig.DEFAULT_HUNGRY, GameConfig.DEFAULT_HEIGHT);
			cat.Initialize(model, new GrowthTimeModel(0, (int)Utility.GetUnixTime()), field.transform, canvas.transform);
			ObjectManager.Instance.AddActor(cat, ObjectManager.ActorType.Chara);
			Assert.Equal("CatIdle", cat.state.stateName);
			Assert.Equal("タマ", GameObject.Find("nameText").GetComponent<Text>().text);
			Assert.Equal("おなか30%", GameObject.Find("hungryText").GetComponent<Text>().text);
			// Once the idle clip has ended, the next pick waits for its idle time, not for the next frame.
			int picks = 0;
			Random.seed = 1;	// the first pick, when the clip ends, is an idle animation
			// A frame counts as a pick when the cat leaves CatIdle or idleTime does anything but
			// drop by one 0.05 step, so re-picking on every frame after the clip ends would push
			// picks above one. The loop stops after about 1.4 s or as soon as the cat leaves
			// CatIdle.
			for (float last = cat.idleTime, t = 0f; t < 1.4f && cat.state.stateName == "CatIdle"; t += 0.05f, last = cat.idleTime) {
				Frames(cat, 0.05f);
				if (cat.state.stateName != "CatIdle" || Mathf.Abs(cat.idleTime - (last - 0.05f)) > 0.001f) picks++;
			}
			Assert.Equal(1, picks);
			// Within 8 more seconds the cat must walk off and come back to idle at least once.
			AssertInOrder(Frames(cat, 8f), "CatIdle", "CatMove", "CatIdle");

			var food = new GameObject("Food").AddComponent<FoodActor>();
			food.Initialize(field.transform);
			ObjectManager.Instance.AddActor(food, ObjectManager.ActorType.Food);
			bool landed = false;
			// The callback is set before ChangeState starts the throw, so it is in place when the
			// throw ends during the frames below.
			food.onThrowFinish = () => landed = true;
			food.ChangeState(FoodActor.State.FoodThrow);
			Frames(cat, 1.1f);
			Assert.True(landed);
			Assert.Equal(food.targetPosition, food.GetPosition());

			// Baselines are read before eating: the eat count must rise by exactly one and hunger
			// by at least ADD_HUNGRY_GAUGE_BY_EAT. With only one cat added, the most hungry actor
			// is this cat.
			int eats = UserData.Instance.GetInt("total_eat_count", 0);
			int hungry = cat.GetCurrentHungry();
			((CatActor)ObjectManager.Instance.GetMostHungryActor()).SetEatTarget(food);
			AssertInOrder(Frames(cat, 8f), "CatMove", "CatEat", "CatIdle");
			Assert.Equal(eats + 1, UserData.Instance.GetInt("total_eat_count", 0));
			Assert.True(model.hungry >= hungry + GameConfig.ADD_HUNGRY_GAUGE_BY_EAT);
			Assert.False(food.IsActive());

			while (cat.state.stateName != "CatIdle") Frames(cat, 0.05f);
			// The model child's position is projected through the main camera, and a press
			// followed by a release at that point must send the cat into CatTouch.
			Vector3 screen = Camera.main.WorldToScreenPoint(cat.catView.scaleTransform.position);
			Input.SetMouse(true, screen);
			Input.SetMouse(false, screen);
			AssertInOrder(Frames(cat, 1f), "CatTouch", "CatIdle");
		}
	}
}
