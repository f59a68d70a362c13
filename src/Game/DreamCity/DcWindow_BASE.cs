/*
 * Empty subclass that gives DreamCity windows a shared JWindow_base parent.
 */
using DG.Tweening;
using UnityEngine;
using Zensator;
using Zensator.Network;
using UnityEngine.UI;
using Newtonsoft.Json;


namespace Zensator.Game.DreamCity
{
    public class DcWindow_base : JWindow_base { }
}
