/*
 * Each frame reads Unity's Profiler counters and writes Mono heap and total memory use, in
 * kilobytes with percentages, to this object's GUIText.
 */
using UnityEngine;

public class check_memory : MonoBehaviour {
		
	GUIText memory;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		uint monoUsedSize = UnityEngine.Profiler.GetMonoUsedSize();
		uint monoHeapSize = UnityEngine.Profiler.GetMonoHeapSize();
		uint totalAllocatedM = UnityEngine.Profiler.GetTotalAllocatedMemory();
		uint totalReservedMemory = UnityEngine.Profiler.GetTotalReservedMemory();
		
		// The 100d factor makes the percentage floating point: 2,097,152 bytes used of 4,194,304
		// shows as mono:2048/4096 kb(50.0%).
		var str = System.String.Format(
			"mono:{0}/{1} kb({2:f1}%)\n" +
			"total:{3}/{4} kb({5:f1}%)\n",
			monoUsedSize / 1024, monoHeapSize / 1024, 100d * monoUsedSize / monoHeapSize,
			totalAllocatedM / 1024, totalReservedMemory / 1024, 100d * totalAllocatedM / totalReservedMemory);
		memory = GetComponent<GUIText>();
		memory.text = str;
	}
	}
