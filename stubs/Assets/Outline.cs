// Small replacement for the outline effect asset: a behaviour the placed objects and track markers
// switch on and off. Nothing is drawn, so there is no outline to remove.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
        public void RemoveOutline() { }
    }
}

namespace VacuumShaders.TerrainToMesh
{
    // Empty: two scripts name the terrain-to-mesh asset's namespace and use nothing of it.
    class Empty { }
}
