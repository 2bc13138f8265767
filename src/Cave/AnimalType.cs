/*
 * Declares Cave.AnimalType with two values, horizontal at 0 and rotate at 1.
 */
using UnityEngine;

// 이동 방식
namespace Cave {
	public enum AnimalType {
		horizontal = 0,
		rotate
	}
}
