/*
 * Cycles through shapes, showing one at a time and switching every `time` seconds through a
 * coroutine that calls Cambiar again. A hit forwarded from any shape stops the cycle, hides the
 * particles and decreases the level's block count. RestoreBlock restores every shape and restarts
 * the cycle at index 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangingBlockManager : BlockManager {
	public IEnumerator changeRoutine;
	int number = 0;
	public float time;
	public ChangingBlock[] shapes;
	[HideInInspector]
	public bool restored= false;
	public GameObject particles;
	public void Cambiar(int i)
	{
		number = i;
		for (int j = 0; j < shapes.Length; j++)
		{
			// Exactly one shape is active when i is a valid index.
			shapes[j].gameObject.SetActive(i == j);
		}
		changeRoutine = Espera();
		StartCoroutine(changeRoutine);
	}

	public IEnumerator Espera()
	{
		yield return new WaitForSeconds(time);
		// Wraps around: with 3 shapes, index 2 is followed by 0.
		Cambiar((number + 1) % shapes.Length);
	}

	public override void RestoreBlock ()
	{
		// Skips repeat restores unless a hit has cleared restored or the level-wide flag is set.
		if (!restored || LevelManager.instance.restoreAllChanging)
		{
			restored = true;
			particles.SetActive(true);
			if (changeRoutine != null)
			{
				StopCoroutine(changeRoutine);
			}

			foreach (ChangingBlock item in shapes)
			{
				item.RestoreBlock();
			}

			Cambiar(0);
		}
	}

	public override void OnCollisionExit2D (Collision2D other)
	{
		// This override does not call the base, so the manager itself plays no tweens or
		// particles.
		restored = false;
		LevelManager.instance.restoreAllChanging = true;
		if (changeRoutine != null)
		{
			StopCoroutine(changeRoutine);
		}
		particles.SetActive(false);
		LevelManager.instance.DecreaseBlock();
	}
}
