// Stands in for the Water2D asset's material scaler (RavingBots.Water2D): it only fits the water
// shader to the renderer, so there is nothing to do without a GPU.
using UnityEngine;

namespace RavingBots.Water2D
{
    public class Water2DMaterialScaler : MonoBehaviour
    {
        public void Initialize()
        {
        }
    }
}
