/*
 * Recycles sprite effect objects through two stacks. Get pops the last kept Transform and
 * reactivates it, or builds a new GameObject with a SpriteRenderer when none is kept, and Keep
 * deactivates one and pushes it back. First-kind effects return only through Despawn, while
 * second-kind ones return themselves after half a second.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EffectPool : MonoBehaviour
{
	public static EffectPool Instance;

	private readonly List<Transform> _mergeEffects1 = new List<Transform>();

	private readonly List<Transform> _mergeEffects2 = new List<Transform>();

	public static EffectPool Pool => Instance;

	private void Awake()
	{
		Instance = this;
	}

	public Transform GetMergeEffect1()
	{
		return Get(_mergeEffects1);
	}

	public Transform GetMergeEffect2()
	{
		Transform effect = Get(_mergeEffects2);
		DOVirtual.DelayedCall(0.5f, delegate
		{
			Keep(effect, _mergeEffects2);
		}, ignoreTimeScale: true);
		return effect;
	}

	public void Despawn(Transform effect)
	{
		Keep(effect, _mergeEffects1);
	}

	private static Transform Get(List<Transform> kept)
	{
		if (kept.Count == 0)
		{
			return new GameObject().AddComponent<SpriteRenderer>().transform;
		}
		Transform effect = kept[kept.Count - 1];
		kept.RemoveAt(kept.Count - 1);
		effect.gameObject.SetActive(true);
		return effect;
	}

	private static void Keep(Transform effect, List<Transform> kept)
	{
		effect.gameObject.SetActive(false);
		kept.Add(effect);
	}
}
