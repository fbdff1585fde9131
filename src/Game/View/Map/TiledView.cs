using Client.Framework.View;

namespace Client.Game.View.Map
{
	/// <summary>
	/// スプライトシートの1枚を表示するタイル
	/// 表示はSpriteBehaviourのCreateSprite/UpdateSpriteで行う
	/// </summary>
	public class TiledView : SpriteBehaviour
	{
		/// <summary>
		/// スプライトを取り出すシートのResourceパス
		/// </summary>
		public string spriteSheetFile;

		/// <summary>
		/// シートのsprite_nameを表示する
		/// </summary>
		public void SetTile( string sprite_sheet, string sprite_name )
		{
			spriteSheetFile = sprite_sheet;
			CreateSprite( sprite_sheet, sprite_name );
		}
	}
}
