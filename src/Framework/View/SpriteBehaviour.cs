/*
 * Base for objects drawn by a required SpriteRenderer. It covers looking up a sprite from
 * ResourceManager by sheet and name, color, local position, uniform scale, activation and
 * destruction. The renderer is fetched lazily and cached.
 */
using UnityEngine;
using System;
using Client.Framework.Core;
using Client.Framework.Resource;
namespace Client.Framework.View
{
	/// <summary>
	/// Requiring the component means Unity adds a SpriteRenderer, so cachedSpriteRenderer normally
	/// finds one.
	/// </summary>
	[RequireComponent (typeof(SpriteRenderer))]
	public class SpriteBehaviour : SystemBehaviour
	{
		private SpriteRenderer _rendrer;
		public SpriteRenderer cachedSpriteRenderer
		{
			get
			{
				if( _rendrer == null ) {
					_rendrer = GetComponent<SpriteRenderer>();
				}

				return _rendrer;
			}
		}

		protected Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		public void CreateSprite( string sprite_sheet, string sprite_name )
		{
			Sprite sprite = Client.Framework.Core.GameSingleton<ResourceManager>.Instance.GetSprite( sprite_sheet, sprite_name );

			// Debug.Assert only logs, so a null sprite still clears the renderer's sprite.
			Debug.Assert( sprite != null, "Assert Failed!!" );

			UpdateSprite( sprite );
		}

		public void UpdateSprite( Sprite sprite )
		{
			cachedSpriteRenderer.sprite = sprite;
		}

		public virtual void SetColor( Color col )
		{
			// The color is stored before the renderer check, so GetColor reflects the last call
			// even without a renderer.
			color = col;

			if( cachedSpriteRenderer == null ) {
				return;
			}
			cachedSpriteRenderer.color = col;
		}

		public virtual Color GetColor()
		{
			return color;
		}

		public virtual void SelfDestroy()
		{
			UnityEngine.Object.Destroy( transform.gameObject );
		}

		public virtual Vector3 GetPosition()
		{
			return cachedTransform.localPosition;
		}

		public virtual void SetPosition( float x, float y, float z = 0.0f )
		{
			SetPosition( new Vector3( x, y, z ) );
		}

		public virtual void SetPosition( Vector3 pos )
		{
			cachedTransform.localPosition = pos;
		}

		public void SetScale( float scale )
		{
			// Sets all three axes to the same value, replacing any non-uniform scale.
			transform.localScale = new Vector3( scale, scale, scale );
		}

		public override void SetActive( bool sw )
		{
			cachedTransform.gameObject.SetActive( sw );
		}
	}
}
