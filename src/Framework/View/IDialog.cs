/*
 * Abstract base for dialogs that show and hide on their own; Show and Hide can take a callback
 * that implementations run once the dialog is closed.
 */
using System;
using UnityEngine;
using Client.Framework.Core;
namespace Client.Framework.View
{
/// <summary>
/// 独立して動作するViewObject
/// Dialog表示のときはこれを仲介させてください
/// </summary>
public abstract class IDialog : UIImageBehaviour
{
	public abstract void Show();

	public abstract void Show( Action onClosed );


	public abstract void Hide();

	public abstract void Hide( Action onClosed );

	public abstract bool IsActive();
}
}
