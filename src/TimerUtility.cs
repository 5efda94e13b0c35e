/*
 * Extension methods that drive a coroutine step by step and stop it once a wall-clock time limit
 * has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TimerUtility {
	
	/// <summary>
	/// コルーチンに制限時間の定義
	/// </summary>
	/// <returns>The timeout check.</returns>
	/// <param name="component">MonoBehaviourオブジェクト</param>
	/// <param name="coroutine">コルーチン</param>
	/// <param name="limitTime">制限秒数</param>
	public static IEnumerator CoroutineTimeOutCheck( this MonoBehaviour component,
		IEnumerator coroutine,
		float limitTime) {
		// コルーチン開始時刻
		DateTime startTime = DateTime.Now;
		// 時間制限付きループ（コルーチンはこのループだけが進める）
		while (coroutine.MoveNext ()) {
			// 制限時間超えてたら中断
			if(! startTime.IsElapsedTime(limitTime)){
				// Reached once IsElapsedTime turns false; with limitTime 30, a step at 31 seconds
				// gives 31 < 30, which is false, so stepping stops.
				Debug.Log( "coroutine Force Break");
				break;
			}
			yield return null;
		}
	}
		/// <summary>
		/// チェクした時間が経過したかチェック
		/// </summary>
		/// <returns><c>true</c>, if the check time has not yet elapsed, <c>false</c> otherwise.</returns>
		/// <param name="startTime">Start time.</param>
		/// <param name="checkTime">Check time.</param>
		public static bool IsElapsedTime( this DateTime startTime, float checkTime) {
			// True while the limit has not yet passed; the time comes from DateTime.Now, so it
			// keeps counting while the game is paused.
			return (DateTime.Now - startTime).TotalSeconds < checkTime;
		}
}
