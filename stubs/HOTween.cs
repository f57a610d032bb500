// Stand-in for HOTween: localPosition tweens played in a Sequence on the frame clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseOutBack, EaseInOutCubic }
	
	public static class HOTween
	{
		/// <summary>
		/// Nothing moves until a Sequence plays this Tweener, unlike HOTween, where To starts
		/// playing at once.
		/// </summary>
		public static Tweener To(Transform target, float duration, TweenParms parms)
		{
			Vector3? start = null;
			return new Tweener(parms.DelayTime + duration, elapsed =>
			{
				var a = start ??= target.localPosition;
				var b = parms.EndOf(a);
				var t = Mathf.Clamp((elapsed - parms.DelayTime) / duration, 0, 1);
				var k = parms.EaseType switch
				{
					EaseType.EaseOutBack => (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f) + 1,
					EaseType.EaseInOutCubic => t < 0.5f ? 4 * t * t * t : 1 + 4 * (t - 1) * (t - 1) * (t - 1),
					_ => t
				};
				target.localPosition = a + new Vector3((b.x - a.x) * k, (b.y - a.y) * k, (b.z - a.z) * k);
			});
		}
		
		public static Tweener From(Transform target, float duration, TweenParms parms)
		{
			var end = target.localPosition;
			target.localPosition = parms.EndOf(end);
			parms.EndOf = v => end;
			return To(target, duration, parms);
		}
	}
	
	public class TweenParms
	{
		internal Func<Vector3, Vector3> EndOf;
		internal float DelayTime;
		internal EaseType EaseType;
		/// <summary>
		/// propertyName is ignored and localPosition is always tweened, unlike HOTween, which
		/// tweens the named property by reflection.
		/// </summary>
		public TweenParms Prop(string propertyName, object endValue) { EndOf = endValue is Plugins.ABSTweenPlugin plugin ? plugin.EndOf : v => (Vector3)endValue; return this; }
		public TweenParms Delay(float delay) { DelayTime = delay; return this; }
		public TweenParms Ease(EaseType easeType) { EaseType = easeType; return this; }
	}
	
	public record Tweener(float Length, Action<float> Goto);
	
	public class Sequence
	{
		Queue<Tweener> _tweens = new();
		float _turnStart;
		bool _killed;
		public bool isComplete { get; private set; }
		public void Append(Tweener tweener) => _tweens.Enqueue(tweener);
		public void Play() { _turnStart = Time.time; Time.Updates.Add(Step); }
		public void Kill() => _killed = true;
		
		bool Step()
		{
			while (!_killed && _tweens.Count > 0)
			{
				var t = Time.time - _turnStart;
				_tweens.Peek().Goto(t);
				if (t < _tweens.Peek().Length) return true;
				_turnStart += _tweens.Dequeue().Length;
			}
			isComplete = !_killed;
			return false;
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	public abstract class ABSTweenPlugin(Func<Vector3, Vector3> endOf) { internal Func<Vector3, Vector3> EndOf = endOf; }
	public class PlugVector3X(float x) : ABSTweenPlugin(v => new(x, v.y, v.z));
	public class PlugVector3Y(float y) : ABSTweenPlugin(v => new(v.x, y, v.z));
}
