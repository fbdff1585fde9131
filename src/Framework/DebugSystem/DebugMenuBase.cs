using System;
using System.Collections.Generic;
using UnityEngine;
using Client.Framework.Core;

namespace Client.Framework.DebugSystem
{
	/// <summary>
	/// デバッグメニューの基底
	/// SetupDebugMenuで項目を登録し、OnGUIでGUILayoutを使って描く。閉じている間は開くボタンだけを出す
	/// </summary>
	public class DebugMenuBase : SystemBehaviour
	{
		enum ItemType
		{
			Label,
			Button,
			InputField,
			Line,
		}

		class Item
		{
			public ItemType type;
			public string label;
			public Action onClick;
			public Action<string> onInput;
			public string text = string.Empty;
		}

		List<Item> items = new List<Item>();

		bool isOpen = false;

		void Start()
		{
			SetupDebugMenu();
		}

		/// <summary>
		/// 項目の登録。派生クラスで上書きする
		/// </summary>
		protected virtual void SetupDebugMenu()
		{
		}

		protected void AddLabel(string label)
		{
			items.Add(new Item { type = ItemType.Label, label = label });
		}

		protected void AddButton(string label, Action onClick)
		{
			items.Add(new Item { type = ItemType.Button, label = label, onClick = onClick });
		}

		/// <summary>
		/// 入力欄とlabelのボタン。ボタンを押すと入力された文字列を渡す
		/// </summary>
		protected void AddInputField(string label, Action<string> onInput)
		{
			items.Add(new Item { type = ItemType.InputField, label = label, onInput = onInput });
		}

		protected void AddLine()
		{
			items.Add(new Item { type = ItemType.Line });
		}

		/// <summary>
		/// メニューの開閉
		/// </summary>
		public void SwitchDebugWindow(bool open)
		{
			isOpen = open;
		}

		void OnGUI()
		{
			if (!Debug.isDebugBuild) {
				return;
			}

			if (!isOpen) {
				if (GUILayout.Button("Debug")) {
					SwitchDebugWindow(true);
				}
				return;
			}

			// 押された項目のコールバックが一覧を変えてもよいように写しを回す
			foreach (Item item in items.ToArray()) {
				switch (item.type) {
				case ItemType.Label:
					GUILayout.Label(item.label);
					break;
				case ItemType.Button:
					if (GUILayout.Button(item.label)) {
						item.onClick();
					}
					break;
				case ItemType.InputField:
					GUILayout.BeginHorizontal();
					item.text = GUILayout.TextField(item.text);
					if (GUILayout.Button(item.label)) {
						item.onInput(item.text);
					}
					GUILayout.EndHorizontal();
					break;
				case ItemType.Line:
					GUILayout.Label("--------------------");
					break;
				}
			}
		}
	}
}
