/*
 * In Start, combines two flags and logs whether the fourth bit is set, which logs False.
 */
using UnityEngine;

[System.Flags]
public enum TestEnum {
     first = 1 << 0,
     second = 1 << 1,
     third = 1 << 2,
     forth = 1 << 3,
};
public class Test : MonoBehaviour {

	private TestEnum e = TestEnum.third;

	void Start () {

		e |= TestEnum.second;

		Debug.LogError ( ! ( (e & TestEnum.forth) == 0));



	}

}
