/*
 * Presents several profiles at the same path as one profile. Layer 0 takes priority and the last
 * layer is the fallback. Reads take the value from the first layer that has one, and writes always
 * go to the top layer. Moving to a child or parent builds a new LayeredProfile from the matching
 * child or parent of each layer. A null layer stays null at every level.
 */
extern alias V1Contract;

using System;

namespace ElviRa.Profile
{
    public class LayeredProfile : IProfile
    {
        private IProfile[] _layers;
        /// <summary>
        /// Caches which layer supplied the value. Once set, it is not recomputed, so later changes
        /// to lower layers are not seen through this instance.
        /// </summary>
        private IProfile _valuelayer;

        public LayeredProfile(params IProfile[] layers)
        {
            _layers = layers;
        }

        /// <summary>
        /// Child layers keep the same index as their parents. A layer that cannot resolve the child
        /// path makes the whole lookup fail with the path in the message.
        /// </summary>
        private LayeredProfile(IProfile[] layers, string childpath)
        {
            _layers = new IProfile[layers.Length];

            for (int i = 0; i < layers.Length; i++)
            {
                if (layers[i] != null)
                {
                    try
                    {
                        _layers[i] = layers[i][childpath];
                    }
                    catch (InvalidOperationException)
                    {
                        throw new Exception("Could not resolve profile path: " + childpath);
                    }
                }
            }
        }

        /// <summary>
        /// The unused bool only gives this constructor a signature distinct from the child-path
        /// one.
        /// </summary>
        private LayeredProfile(IProfile[] layers, bool dummyParent)
        {
            _layers = new IProfile[layers.Length];

            for (int i = 0; i < layers.Length; i++)
            {
                if (layers[i] != null)
                {
                    _layers[i] = layers[i].Parent;
                }
            }
        }

        private IProfile BottomLayer
        {
            // The last array slot is the lowest-priority layer. It supplies the value when no
            // layer above it has one.
            get { return _layers[_layers.Length - 1]; }
        }

        private IProfile TopLayer
        {
            get { return _layers[0]; }
        }

        public IProfile this[string childpath]
        {
            get { return new LayeredProfile(_layers, childpath); }
        }

        public string Path
        {
            get { return TopLayer.Path; }
        }

        public string Value
        {
            get
            {
                IProfile valueLayer = ValueLayer;
                return valueLayer == null ? null : valueLayer.Value;
            }
            set
            {
                // Writing, even writing null, pins the top layer as the value layer for this
                // instance, so later reads return what the top layer holds.
                TopLayer.Value = value;
                _valuelayer = TopLayer;
            }
        }

        public string Name
        {
            get { return TopLayer.Name; }
        }

        public IProfile Parent
        {
            // Returns null when the top layer is at its root. Otherwise each layer moves to its
            // own parent.
            get { return TopLayer.Parent == null ? null : new LayeredProfile(_layers, true); }
        }

        private IProfile ValueLayer
        {
            get
            {
                if (_valuelayer == null)
                {
                    // The bottom layer is the default, even when its value is null. The loop only
                    // looks at the layers above it and stops at the first non-null value.
                    _valuelayer = BottomLayer;

                    for (int i = 0; i < _layers.Length - 1; i++)
                    {
                        if (_layers[i] != null && _layers[i].Value != null)
                        {
                            _valuelayer = _layers[i];
                            break;
                        }
                    }
                }

                return _valuelayer;
            }
        }

        /// <summary>
        /// The new profile is appended as the new bottom, so it has the lowest priority. A value
        /// layer that is already cached is not reset.
        /// </summary>
        public void AddLayer(IProfile profile)
        {
            IProfile[] newLayers = new IProfile[_layers.Length + 1];

            for (int i = 0; i < _layers.Length; i++)
            {
                newLayers[i] = _layers[i];
            }

            newLayers[_layers.Length] = profile;
            _layers = newLayers;
        }

        public IProfile[] Layers
        {
            get { return _layers; }
        }
    }
}
