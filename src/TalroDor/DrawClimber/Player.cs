using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The racer the player steers: it gets its arm from the player's drawings (see
    /// GameManager.OnPlayerDrawing).
    /// </summary>
    public class Player : PlayerBase
    {
        [SerializeField] private Transform shoesParent;
        private GameObject shoes;

        /// <summary>
        /// Replaces the shoes the racer wears.
        /// </summary>
        public void ForceShoesPrefab(GameObject shoesPrefab)
        {
            if (shoes)
            {
                Destroy(shoes);
            }
            shoes = Instantiate(shoesPrefab, shoesParent);
        }
    }
}
