/*
 * Registers the connector with WireManager whenever it is enabled and removes it when disabled, in
 * edit mode as well as play mode. It holds its group, the wire type used for wires pulled from it
 * and the list of wires attached to it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;

namespace WireBuilder
{
    [ExecuteInEditMode]
    [AddComponentMenu("Wire Network/Connector")]
    [HelpURL("http://staggart.xyz/unity/wire-builder/wb-docs/?section=components")]
    public class WireConnector : MonoBehaviour
    {
        [Tooltip("The group the connector is attached part of")]
        public WireConnectorGroup group;
        [Tooltip("Wires pulled out from this connector will be created using this type.")]
        public WireType wireType;

        public void OnEnable()
        {
            WireManager.AddConnector(this);
        }

        public void OnDisable()
        {
            WireManager.RemoveConnector(this);
        }

        [Tooltip("All the wires currently connected to the connector")]
        public List<Wire> wires = new List<Wire>();

        private void OnDrawGizmosSelected()
        {
        }
    }
}
