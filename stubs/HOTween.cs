// Stand-in for the HOTween tween plug-in (namespace Holoville.HOTween): tweens move a transform's named
// property (position, localPosition, localScale, localEulerAngles, localRotation given as Euler angles)
// over time, driven each frame by a kept object's Update, and finish with their OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

namespace Holoville.HOTween
{
	/// <summary>
	/// This stub has six eases only; HOTween's own EaseType has many more.
	/// </summary>
	public enum EaseType { Linear, EaseInBack, EaseOutBack, EaseOutExpo, EaseInOutExpo, EaseOutElastic }

	public enum LoopType { Yoyo, YoyoInverse }

	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	public class TweenParms
	{
		internal class PropData
		{
			public string name;
			public Vector3 value;
			public bool relative;
		}

		internal List<PropData> props = new List<PropData>();
		internal EaseType easeType = EaseType.Linear;
		internal float overshootOrAmplitude = 1.70158f;
		internal float period = 0f;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Yoyo;
		internal UpdateType updateType = HOTween.defUpdateType;
		internal Action onComplete;

		internal TweenParms Copy()
		{
			return (TweenParms)MemberwiseClone();
		}

		public TweenParms Prop(string name, Vector3 value, bool isRelative = false)
		{
			PropData p = new PropData();
			p.name = name;
			p.value = value;
			p.relative = isRelative;
			props.Add(p);
			return this;
		}

		public TweenParms Ease(EaseType easeType, float overshootOrAmplitude = 1.70158f, float period = 0f)
		{
			this.easeType = easeType;
			this.overshootOrAmplitude = overshootOrAmplitude;
			this.period = period;
			return this;
		}

		public TweenParms Delay(float delay) { this.delay = delay; return this; }
		public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		public TweenParms UpdateType(UpdateType updateType) { this.updateType = updateType; return this; }
		public TweenParms OnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	}

	public abstract class ABSTweenComponent
	{
		internal UpdateType updateType = HOTween.defUpdateType;
		internal Action onComplete;
		internal bool killed;

		// Advances by dt seconds; true once finished.
		internal abstract bool Step(float dt);
		internal abstract void Restart();
		internal abstract void ToEnd();

		public void Kill() { killed = true; }
	}

	public class Tweener : ABSTweenComponent
	{
		Transform target;
		TweenParms.PropData[] props;
		Vector3[] starts;
		float duration, elapsed, delayLeft;
		TweenParms parms;

		internal Tweener(Transform target, float duration, TweenParms p)
		{
			this.target = target;
			this.duration = duration;
			parms = p.Copy();
			props = p.props.ToArray();
			updateType = p.updateType;
			onComplete = p.onComplete;
			delayLeft = p.delay;
		}

		internal override bool Step(float dt)
		{
			if (target == null)
			{
				killed = true;
				return false;
			}
			if (delayLeft > 0f)
			{
				delayLeft -= dt;
				if (delayLeft > 0f)
					return false;
				dt = -delayLeft;
			}
			if (starts == null)
			{
				starts = new Vector3[props.Length];
				for (int i = 0; i < props.Length; i++)
					starts[i] = Get(props[i].name);
			}
			elapsed += dt;
			int leg = duration > 0f ? (int)(elapsed / duration) : int.MaxValue;
			bool done = parms.loops >= 0 && leg >= Math.Max(1, parms.loops);
			if (done)
			{
				ToEnd();
				return true;
			}
			Apply(leg, (elapsed - leg * duration) / duration);
			return false;
		}

		// Leg k of the loops at time t (0 to 1) of that leg; odd legs go back.
		void Apply(int leg, float t)
		{
			float f;
			if (leg % 2 == 0)
				f = EaseCurves.Evaluate(parms.easeType, t, parms.overshootOrAmplitude, parms.period);
			else if (parms.loopType == LoopType.Yoyo)
				f = EaseCurves.Evaluate(parms.easeType, 1f - t, parms.overshootOrAmplitude, parms.period);
			else
				f = 1f - EaseCurves.Evaluate(parms.easeType, t, parms.overshootOrAmplitude, parms.period);
			for (int i = 0; i < props.Length; i++)
			{
				Vector3 end = props[i].relative ? starts[i] + props[i].value : props[i].value;
				Set(props[i].name, starts[i] + (end - starts[i]) * f);
			}
		}

		internal override void ToEnd()
		{
			if (target == null)
				return;
			if (starts == null)
			{
				delayLeft = 0f;
				Step(0f);
			}
			int legs = parms.loops > 0 ? parms.loops : 1;
			Apply(legs - 1, 1f);
		}

		internal override void Restart()
		{
			if (starts != null && target != null)
				for (int i = 0; i < props.Length; i++)
					Set(props[i].name, starts[i]);
			starts = null;
			elapsed = 0f;
			delayLeft = parms.delay;
		}

		Vector3 Get(string name)
		{
			switch (name)
			{
				case "position": return target.position;
				case "localPosition": return target.localPosition;
				case "localScale": return target.localScale;
				// Any other name tweens localEulerAngles in this stub, so localRotation is given
				// as Euler angles. HOTween itself looks the name up on the target and tweens that
				// member in its own type, such as a Quaternion.
				default: return target.localEulerAngles;
			}
		}

		void Set(string name, Vector3 v)
		{
			switch (name)
			{
				case "position": target.position = v; break;
				case "localPosition": target.localPosition = v; break;
				case "localScale": target.localScale = v; break;
				default: target.localEulerAngles = v; break;
			}
		}
	}

	// Plays its tweens and intervals one after another once Play is called.
	public class Sequence : ABSTweenComponent
	{
		List<object> items = new List<object>();
		int current;
		float intervalLeft = -1f;

		/// <summary>
		/// This stub takes only a Tweener; HOTween's Sequence also appends other sequences.
		/// </summary>
		public void Append(Tweener tweener)
		{
			HOTween.running.Remove(tweener);
			items.Add(tweener);
		}

		public void AppendInterval(float duration)
		{
			items.Add(duration);
		}

		public void Play()
		{
			HOTween.Add(this);
		}

		internal override bool Step(float dt)
		{
			while (current < items.Count)
			{
				Tweener t = items[current] as Tweener;
				if (t != null)
				{
					if (!t.killed && !t.Step(dt))
						return false;
					if (t.onComplete != null && !t.killed)
						t.onComplete();
				}
				else
				{
					if (intervalLeft < 0f)
						intervalLeft = (float)items[current];
					intervalLeft -= dt;
					if (intervalLeft > 0f)
						return false;
					intervalLeft = -1f;
				}
				current++;
				dt = 0f;
			}
			return true;
		}

		internal override void ToEnd()
		{
			for (; current < items.Count; current++)
			{
				Tweener t = items[current] as Tweener;
				if (t != null && !t.killed)
				{
					t.ToEnd();
					if (t.onComplete != null)
						t.onComplete();
				}
			}
		}

		internal override void Restart()
		{
			for (int i = items.Count - 1; i >= 0; i--)
				if (items[i] is Tweener)
					((Tweener)items[i]).Restart();
			current = 0;
			intervalLeft = -1f;
		}
	}

	public static class HOTween
	{
		public static UpdateType defUpdateType = UpdateType.Update;

		internal static List<ABSTweenComponent> running = new List<ABSTweenComponent>();
		static HOTweenDriver driver;

		public static Tweener To(Transform target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms);
			Add(t);
			return t;
		}

		internal static void Add(ABSTweenComponent t)
		{
			if (driver == null)
			{
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<HOTweenDriver>();
			}
			running.Add(t);
		}

		public static void Kill()
		{
			foreach (ABSTweenComponent t in running)
				t.killed = true;
			running.Clear();
		}

		public static void Restart()
		{
			foreach (ABSTweenComponent t in running)
				t.Restart();
		}

		public static void Complete()
		{
			Complete(null);
		}

		// Ends that tween at once (all when tweener is null).
		public static void Complete(Tweener tweener)
		{
			foreach (ABSTweenComponent t in running.ToArray())
			{
				if (t.killed || (tweener != null && t != tweener))
					continue;
				running.Remove(t);
				t.ToEnd();
				if (t.onComplete != null)
					t.onComplete();
			}
		}

		internal static void Update(float scaledDt, float unscaledDt)
		{
			foreach (ABSTweenComponent t in running.ToArray())
			{
				if (!t.killed && t.Step(t.updateType == UpdateType.TimeScaleIndependentUpdate ? unscaledDt : scaledDt))
				{
					running.Remove(t);
					if (t.onComplete != null)
						t.onComplete();
				}
				if (t.killed)
					running.Remove(t);
			}
		}

		internal static void DriverGone()
		{
			running.Clear();
		}
	}
}

namespace Holoville.HOTween.Core
{
	// Kept across scene loads; steps the running tweens every frame.
	public class HOTweenDriver : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
		}

		void OnDestroy()
		{
			HOTween.DriverGone();
		}
	}
}

namespace Holoville.HOTween.Core.Easing
{
	public static class EaseCurves
	{
		// The eased progress (0 to 1, may overshoot) at time t (0 to 1).
		public static float Evaluate(EaseType ease, float t, float overshootOrAmplitude, float period)
		{
			double s = overshootOrAmplitude, u;
			switch (ease)
			{
				case EaseType.EaseInBack:
					return (float)(t * t * ((s + 1) * t - s));
				case EaseType.EaseOutBack:
					u = t - 1;
					return (float)(u * u * ((s + 1) * u + s) + 1);
				case EaseType.EaseOutExpo:
					return t >= 1f ? 1f : (float)(1 - Math.Pow(2, -10 * t));
				case EaseType.EaseInOutExpo:
					if (t <= 0f || t >= 1f)
						return t <= 0f ? 0f : 1f;
					return t < 0.5f ? (float)(0.5 * Math.Pow(2, 20 * t - 10)) : (float)(1 - 0.5 * Math.Pow(2, -20 * t + 10));
				case EaseType.EaseOutElastic:
					if (t <= 0f || t >= 1f)
						return t <= 0f ? 0f : 1f;
					double p = period > 0f ? period : 0.3, a = overshootOrAmplitude, shift;
					if (a < 1)
					{
						a = 1;
						shift = p / 4;
					}
					else
						shift = p / (2 * Math.PI) * Math.Asin(1 / a);
					return (float)(a * Math.Pow(2, -10 * t) * Math.Sin((t - shift) * 2 * Math.PI / p) + 1);
				default:
					return t;
			}
		}
	}
}
