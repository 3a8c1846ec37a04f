// Stand-in for the Wire Builder asset's types that WireConnector's fields name.
using UnityEngine;

namespace WireBuilder
{
    public class Wire : MonoBehaviour { }
    public class WireType : ScriptableObject { }
    public class WireConnectorGroup : MonoBehaviour { }
}
