/*
 * Skeleton behaviour contract: one update per AI state, plus reading and changing Vita.
 */
using UnityEngine;

public interface Skeletons_Abstract
{
    void UpdateIdle();
    void UpdateFlee();
    void UpdateWander();
    void UpdateChase();
    void UpdateAttack();
    void UpdateGoBack();
    float GetVita();
    void ModifyVita(float Value);
}
