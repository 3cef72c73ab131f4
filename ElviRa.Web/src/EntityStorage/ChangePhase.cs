/*
 * Phase of a KeyChange event; EntityIndex refiles entries only on After.
 */
namespace ElviRa.EntityStorage {
	public enum ChangePhase {
		Before,
		After,
	}
}
