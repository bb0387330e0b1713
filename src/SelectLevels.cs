using DG.Tweening;
using SmartLocalization;
using UnityEngine;

public class SelectLevels : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}
}
