/*
 * Configures a tazer special from the player's selected tazer and deals area stun damage where it
 * lands. Start derives damage, radius and energy cost from the balance calculator. Any nonzero
 * selection counts as the big version. LaunchSpell then picks the single or triple launch and its
 * sound. LaunchSingleSpell updates statistics, runs the base launch, and applies a five-unit
 * effect to every enemy inside the radius.
 */
using UnityEngine;

public class TazerSpellBehaviour : SpellBehaviour
{
	int _selectedTazer;
	
	public GameObject _explosionParticles;

	public float _radius = 4;
	public float _damage = 5.2f;

	public override void Start () {
		base.Start();

		_selectedTazer = UpgradeHelper.GetPlayerSlotSettings()._selectedTazer;
		
		_damage = BalanceCalculator.calcTazerDmg(_selectedTazer);
		_radius = BalanceCalculator.calcTazerArea(_selectedTazer);
		_energyNeeded = BalanceCalculator.calcTazerEnergyNeeded(_selectedTazer);
		
		// Only the big version stretches its ready time, by _bigVersionExtratime.
		if(_selectedTazer != 0) _readyDuration *= _bigVersionExtratime;

	}
	
	public override void LaunchSpell(Vector3 position)
	{		
		if(_selectedTazer == 0){
			LaunchSingleSpell(position);
			EventAggregator.GetEvent<PlaySoundEvent>().Publish("special_tazer");
		} else {
			LaunchTripleSpell(position);
			EventAggregator.GetEvent<PlaySoundEvent>().Publish("special_lightning");
		}
		
	}

	public override void PlayBigVersionSound () {
		EventAggregator.GetEvent<PlaySoundEvent>().Publish("special_lightning");
	}

	public override float GetRadius(){
		return _radius;
	}
	
	public override void LaunchSingleSpell(Vector3 position, int index = 0)
	{
		MonobehaviourSingleton<GlobalStatistics>.Instance().incSpecialUsed();
		MonobehaviourSingleton<LevelStatistics>.Instance().incSpecialUsed();
		base.LaunchSpell (position);
		
		Damage _dmg = new Damage();
		_dmg._damage = _damage;
		
		// Deal Damage
		Collider[] hitColliders = Physics.OverlapSphere(position, _radius);
		for(int i = 0; i < hitColliders.Length; i++){

			EnemyBehaviour _enemy = hitColliders[i].gameObject.GetComponent<EnemyBehaviour>();
		
			if(_enemy != null){
				Effect _eff = new Effect();
				_eff._damage = _dmg;
				_eff._duration = 5;
				_enemy.OnTazerHit(_eff);
			}
		}
		
		// The particles are placed 8 units toward negative z from the hit point.
		GameObject.Instantiate(_explosionParticles, position + new Vector3(0,0,-8), Quaternion.identity);
	}
}
