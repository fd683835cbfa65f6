using UnityEngine;

// <summary>
// Hands out the indices 0..n-1 in a shuffled order, each once before any repeats
// </summary>
public class Sequence {
	private int[] order;
	private int next;
	
	public Sequence(int count) {
		order = new int[count];
		for(int i=0; i<count; i++) {
			order[i] = i;
		}
		next = count;
	}
	
	public int GetNext() {
		if(next >= order.Length) {
			for(int i=order.Length - 1; i>0; i--) {
				int j = Random.Range(0, i + 1);
				int swap = order[i];
				order[i] = order[j];
				order[j] = swap;
			}
			next = 0;
		}
		return order[next++];
	}
}
