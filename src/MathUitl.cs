using UnityEngine;

public static class MathUitl {

	/// <summary>
	/// Every whole number from min to max, both included, once each in random order.
	/// </summary>
	public static int[] BuildRandomSequence(int min, int max){
		int[] seq = new int[max - min + 1];
		for(int i = 0; i < seq.Length; i++){
			seq[i] = min + i;
		}
		for(int i = seq.Length - 1; i > 0; i--){
			int j = Random.Range(0, i + 1);
			int temp = seq[i];
			seq[i] = seq[j];
			seq[j] = temp;
		}
		return seq;
	}
}
