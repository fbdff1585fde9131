/*
 * Converts between map grid cells and positions on a quarter-view (isometric) image through one
 * shared instance created on first access. Initialize must run first. It builds the grid-to-image
 * matrix and its inverse, which DataToQuarterPosition and QuarterToDataPosition use.
 */
using System;
using UnityEngine;
using Client.Framework.Core;

namespace Client.Game.Math
{
    /// <summary>
    /// クォータービュー描画演算用クラス（シングルトンパターン）
    /// </summary>
    public class QuarterView
    {
        private static QuarterView instance = null;
        public static QuarterView Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QuarterView();
                }

                return instance;
            }
        }

        private Matrix4x4 matrix = new Matrix4x4();
        private Matrix4x4 invMatrix = new Matrix4x4();

        public Vector3 MapSize { get; protected set; }
        public Vector2 TilePixelSize { get; protected set; }

        /// <summary>
        /// クォータービュー計算用イニシャル（行列を計算）
        /// </summary>
        public void Initialize(Vector3 mapSize, Vector2 pixelSize)
        {
            this.MapSize = new Vector3(mapSize.x, mapSize.y, mapSize.z);
            this.TilePixelSize = new Vector2(pixelSize.x, pixelSize.y);

            // A unit cell rotated 45 degrees spans a diagonal of sqrt 2. Dividing the pixel width
            // by sqrt 2 therefore makes that diagonal exactly one tile wide.
            var rectLength = (pixelSize.x * 1.0f / Mathf.Sqrt(2f));
            var m0 = Matrix4x4.TRS(
                new Vector3(-MapSize.x / 2f, -MapSize.y / 2f, 0f),
                Quaternion.identity,
                Vector3.one);
            var m1 = Matrix4x4.TRS(
                Vector3.zero,
                Quaternion.AngleAxis(-45f, -Vector3.forward),
                Vector3.one);
            var m2 = Matrix4x4.TRS(
                Vector3.zero,
                Quaternion.identity,
                new Vector3(1f * rectLength, -0.5f * rectLength, 1f));

            // The matrices apply right to left: center the map on the origin, rotate 45 degrees,
            // then scale with y flipped and halved. With a 64-pixel tile, the grid step (1, 0)
            // becomes (32, -16), which is half of a 2:1 diamond.
            this.matrix = m2 * m1 * m0;
            this.invMatrix = this.matrix.inverse;
        }

        /// <summary>
        /// グリッド位置からローカルを取得
        /// </summary>
        public Vector3 WorldToQuarterPosition(Vector3 position)
        {
            return new Vector3(MapSize.x / 2f + position.x, MapSize.y / 2f + position.y, 0f);
        }

        /// <summary>
        /// グリッド位置からローカルを取得
        /// </summary>
        public Vector3 DataToQuarterPosition(Vector3 position)
        {
            Vector3 result = matrix.MultiplyPoint3x4(position);
            // z is the image y offset by the map height, so depth follows vertical position on the
            // image.
            return new Vector3(result.x, result.y, MapSize.y + result.y);
        }

        /// <summary>
        /// 画像上のローカル位置からグリッド位置を取得
        /// </summary>
        public Vector3 QuarterToDataPosition(Vector3 position)
        {
            Vector3 result = invMatrix.MultiplyPoint3x4(position);
            // Flooring maps any point inside a diamond to the integer cell that contains it.
            return new Vector3(Mathf.Floor(result.x), Mathf.Floor(result.y), 0f);
        }
    }
}
