using System;
using UnityEngine;

namespace Client.Framework.View
{
/// <summary>
/// Animationで制御するダイアログ
/// </summary>
public class AnimationDialog : IDialog
{
	/// <summary>
	/// アニメーション再生クラス
	/// </summary>
	[SerializeField]
	protected AnimationObserver animation;	

	/// <summary>
	/// オープンモーション
	/// </summary>
	[SerializeField]
	protected string openAnimation = "Open";

	/// <summary>
	/// クローズモーション
	/// </summary>
	[SerializeField]
	protected string closeAnimation = "Close";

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
			// The callback persists on the instance and also fires for later Hide calls that pass
			// null.
			this.onClosed = onClosed;
		}
		cachedGameObject.SetActive( true );
		// The object must be active before Play, because a disabled Animator does not play.
		// An empty callback replaces the hide closure of an earlier Hide.
		animation.Play( openAnimation, () => {} );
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
	public override void Hide ( Action onclosed ){
		Debug.Log("Output!!");
		if (onclosed != null) {
			this.onClosed = onclosed;
		}
		// The object is deactivated and onClosed runs only when the close clip fires its
		// AnimationEnd event.
		animation.Play( closeAnimation, () =>
			{
				cachedGameObject.SetActive( false );
				if( this.onClosed != null ) { 
					Debug.Log("Output!!2");
					this.onClosed();
				}
			} 
		);
	}

	/// <summary>
	/// Reports activeSelf only, so a dialog whose parent is hidden still counts as active.
	/// </summary>
	public override bool IsActive(){
		return cachedGameObject.activeSelf;
	}

	public void OnClick() {
		Debug.Log("Closed");
		onClicked();
	}

}
}
