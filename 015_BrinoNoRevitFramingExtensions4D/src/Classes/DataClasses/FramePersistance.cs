using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils.PersistanceUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Keeps a frame host's frames on the host, as XML in extensible storage.
    /// </summary>
    public static class FramePersistance
    {
        private static readonly GeneralElementSchema<FramesOfHost> Schema =
            new GeneralElementSchema<FramesOfHost>(new Guid("7D3E6C1A-4B2F-4E8D-9A51-3C6F0B2D8E47"), "FramingFrames", "The frames of a frame host.", "Frames");

        /// <summary>
        /// The frames kept on the host (none when it is not framed), each with its layer found in
        /// the host's current structure.
        /// </summary>
        public static List<TotalFrame> GetFrames(Element host)
        {
            var frames = host == null ? null : Schema.GetInfo(host)?.Frames;
            if (frames == null)
            {
                return new List<TotalFrame>();
            }
            var layers = ((host.Document.GetElement(host.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure())?.GetLayers();
            foreach (var frame in frames)
            {
                frame.LayerInfo.MainLayer = layers != null && frame.MainLayerIndex >= 0 && frame.MainLayerIndex < layers.Count
                    ? new FrameLayer { Layer = layers[frame.MainLayerIndex] }
                    : null;
            }
            return frames;
        }

        /// <summary>
        /// Keeps the frames on the host in place of those it held; needs an open transaction.
        /// </summary>
        public static void Save(Element host, List<TotalFrame> frames)
        {
            Schema.SaveInfo(host, new FramesOfHost { Frames = frames });
        }

        /// <summary>
        /// Keeps the frame on the host in place of its earlier state.
        /// </summary>
        public static void Save(Element host, TotalFrame frame)
        {
            var frames = GetFrames(host);
            int index = frames.FindIndex(x => x.UID == frame.UID);
            if (index >= 0)
            {
                frames[index] = frame;
            }
            else
            {
                frames.Add(frame);
            }
            Save(host, frames);
        }
    }

    public class FramesOfHost
    {
        public List<TotalFrame> Frames { get; set; } = new List<TotalFrame>();
    }

    /// <summary>
    /// A frame host with its frames.
    /// </summary>
    public class WallAndFrames
    {
        public WallAndFrames(Framing.FramingServices.FramingHost frameHost, List<TotalFrame> frames)
        {
            FrameHost = frameHost;
            Frames = frames;
        }

        /// <summary>
        /// The host with the frames kept on it, and the directions of its first frame.
        /// </summary>
        public static WallAndFrames Get(Element host)
        {
            var frames = FramePersistance.GetFrames(host);
            var fv = frames.FirstOrDefault()?.CommonWallFrameInfo.FrameV;
            return new WallAndFrames(new Framing.FramingServices.FramingHost(host) { ParentHost = host, Fv = fv == null ? null : new Framing.FramingServices.FrameVectors(fv) }, frames);
        }

        /// <summary>
        /// The manager's host with the manager's frame alone.
        /// </summary>
        public static WallAndFrames Get(Framing.WallFramingManager frameManager)
        {
            return new WallAndFrames(frameManager.FrameHost, new List<TotalFrame> { frameManager.Frame });
        }

        public Framing.FramingServices.FramingHost FrameHost { get; }

        public List<TotalFrame> Frames { get; }

        public bool IsArc()
        {
            return (FrameHost.ParentHost?.Location as LocationCurve)?.Curve is Arc;
        }

        /// <summary>
        /// The frame the member belongs to; null when it is in none of them.
        /// </summary>
        public TotalFrame GetFrameOfElement(string uniqueId)
        {
            return Frames.FirstOrDefault(f => f.GetAllFrameBeams(FrameHost.Document, true, true).Any(b => b.UniqueId == uniqueId));
        }
    }
}
