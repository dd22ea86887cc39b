/// <summary>
/// ShortRange normally; in BossRange each attack counts until bossHits beat the boss.
/// </summary>
public enum AttackState {
	ShortRange,
	BossRange
}
