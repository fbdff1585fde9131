using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.Core;

namespace Client.Framework.View
{
/// <summary>
/// ダイアログ
/// </summary>
public class DialogBase : IDialog
{
	/// <summary>
	/// アニメーションがない場合のOpen-Close時間
	/// </summary>
	[SerializeField]
	protected float openTime = 0.25f;


	/// <summary>
	/// OnClick
	/// </summary>
	public Action onClicked = delegate {
	};

	/// <summary>
	/// アニメーション終了時に呼ばれる関数
	/// </summary>
	public Action onClosed = delegate {
	};

	/// <summary>
	/// Shows the dialog.
	/// </summary>
	public override void Show(){
		// A null callback keeps the callback stored earlier.
		Show (null);	
	}

	/// <summary>
	/// Shows the dialog.
	/// </summary>
	public override void Show ( Action onClosed ){

		if (onClosed != null) {
			this.onClosed = onClosed;
		}
		//アニメがない場合はてきとーに
		// A hide tween still running would deactivate the dialog when it completes.
		cachedTransform.DOKill();
		cachedRectTransform.localScale = Vector3.zero;
		cachedGameObject.SetActive( true );
		cachedTransform.DOScale (Vector3.one, openTime);
	}

	/// <summary>
	/// Hides the dialog.
	/// </summary>
	public override void Hide(){
		Hide (null);
	}

	/// <summary>
	/// Hides the dialog.
	/// </summary>
	public override void Hide ( Action onClosed ){
		
		if (onClosed != null) {
			this.onClosed = onClosed;
		}
		// Shrinks to zero over openTime, then deactivates and invokes the stored onClosed.
		cachedTransform.DOScale (Vector3.zero, openTime).OnComplete( () =>
			{
				cachedGameObject.SetActive( false );
				this.onClosed();
			} 
		);
	}

	public override bool IsActive(){
		return cachedGameObject.activeSelf;
	}

	public void OnClick() {
		onClicked();
	}

}
}
