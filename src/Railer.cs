/*
 * An Enemy that confuses the player and plays its beam while within maxDistance, and stops the
 * beam outside that range. It never clears isConfused itself; on death it asks PlayerController to
 * unconfuse after confuseTime.
 */
using UnityEngine;

public class Railer : Enemy
{

	[Header("Railer Data")]
	public ParticleSystem beam;
	public float maxDistance;

	public float confuseTime;

	public override void Start()
	{
		base.Start();
	}

	protected override void Initialize()
	{
		base.Initialize();
	}

	protected override void Reset()
	{
		base.Reset();
	}

	public override void Update()
	{
		base.Update();

		if (Vector2.Distance(transform.position, Common.playerController.transform.position) <= maxDistance)
		{
			if (beam.isStopped) beam.Play(true);

			Common.playerController.isConfused = true;
		}
		else if(beam.isPlaying) beam.Stop(true);
	}

	public override void Death(bool addScore = true)
	{
		Common.playerController.DelayedUnconfuse(confuseTime);
		base.Death(addScore);
	}
}
