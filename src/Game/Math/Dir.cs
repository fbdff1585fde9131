/*
 * Encodes the four grid directions as the integers 0 to 3, running clockwise from Up, each with a
 * unit vector, and converts between directions and vectors. Turning is arithmetic on those
 * integers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Game.Math
{
    public static class Dir
    {
        public const int Up = 0;
        public const int Right = 1;
        public const int Down = 2;
        public const int Left = 3;
        public const int Num = 4;
        /// <summary>
        /// None shares the value 4 with Num, so it lies outside 0..3, and Dir2Vector maps it to
        /// Vector3.zero.
        /// </summary>
        public const int None = 4;
        /// <summary>
        /// 方向→方向ベクトル、ベクトル→方向を取得するためのテーブル
        /// </summary>
        public static Vector3 UpVector = new Vector3(0f, 1f, 0f);
        public static Vector3 RightVector = new Vector3(1f, 0f, 0f);
        public static Vector3 DownVector = new Vector3(0f, -1f, 0f);
        public static Vector3 LeftVector = new Vector3(-1f, 0f, 0f);
        public static List<int> Around = new List<int>()
        {
            Up, Right, Down, Left
        };

        public static Vector3 Dir2Vector(int dir)
        {
            switch (dir)
            {
                case Up: return UpVector;
                case Right: return RightVector;
                case Down: return DownVector;
                case Left: return LeftVector;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Snaps any vector to its dominant axis. For (3, 4), normalizing gives (0.6, 0.8) and no
        /// axis matches, so x is zeroed as the smaller part and the recursive call turns (0, 0.8)
        /// into Up. An exact diagonal keeps x, so (1, 1) becomes Right.
        /// </summary>
        public static int Vector2Dir(Vector3 vec)
        {
            if (vec.x == 0f && vec.y == 0f)
            {
                return None;
            }

            vec.z = 0f;
            vec.Normalize();
            if (vec == UpVector)
            {
                return Up;
            }
            if (vec == RightVector)
            {
                return Right;
            }
            if (vec == DownVector)
            {
                return Down;
            }
            if (vec == LeftVector)
            {
                return Left;
            }

            if (System.Math.Abs(vec.x) < System.Math.Abs(vec.y))
            {
                vec.x = 0f;
            }
            else
            {
                vec.y = 0f;
            }

            return Vector2Dir(vec);
        }

        public static int RevDir(int dir)
        {
            return (dir + 2) % Num;
        }

        public static int RightDir(int dir)
        {
            return (dir + 1) % Num;
        }

        public static int LeftDir(int dir)
        {
            // Up (0) maps to Left (3) explicitly, because dir - 1 would give -1.
            return dir == Up ? Left : dir - 1;
        }
    }
}
