/*
 * Static ranking entry points. Auth, the leaderboard display and score reporting have empty
 * bodies, and only the authentication handler acts, by logging.
 */
using UnityEngine;
namespace Client.Framework.Native
{
		public class RankingUtility
		{

				public static void Auth ()
				{
				}

				/// <summary>
				/// Auths the CallBack.
				/// </summary>
				/// <param name="success">If set to <c>true</c> success.</param>
				static void ProcessAuthentication (bool success)
				{
						if (success) {
								Debug.Log ("Authenticated, checking achievements");
						} else {
								Debug.Log ("Failed to authenticate");
						}
				}

				public static void ShowLeaderboardUI ()
				{
				}

				/// <summary>
				/// Both parameters have defaults, so a call with no arguments is valid.
				/// </summary>
				public static void ReportScore (string leader_board_id = "com_nortaria_xxx_scoreboard0", long score = 0)
				{
				}
		}
}
