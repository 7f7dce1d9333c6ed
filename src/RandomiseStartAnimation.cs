/*
 * On each enable, replays the current layer-0 animation state from a random point, so copies play
 * out of step.
 */
using UnityEngine;

public class RandomiseStartAnimation : MonoBehaviour {

	void OnEnable()
	{
		Animator _animator = GetComponent<Animator>();
		if(_animator != null)
		{
            AnimatorStateInfo _state = _animator.GetCurrentAnimatorStateInfo(0);
            _animator.Play(_state.nameHash, 0, Random.value);
		}
	}
}
