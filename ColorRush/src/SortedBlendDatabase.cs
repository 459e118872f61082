/*
 * Stores colour pairs (blends) and level data for several puzzle modes, writes them to one binary
 * layout and reads them back, and picks blends by a normalised difficulty scale. AddBlend marks
 * the database dirty, and the next GetBlendFromDeltaScale then runs ClipSimilar and
 * RecalculateDeltas. Those expand each blend into variations whose two colours are passed through
 * OffsetColor by multiples of _variationStep, and sort the variations by their largest per-channel
 * difference. ReadFromStream and Write must keep the same section order: three header floats,
 * blend and variation counts, blends, variation indexes, then colour matches, missing sets,
 * blendoku boards and box boards, each list preceded by its Int32 count. Level data is kept as
 * packed RGB bytes and Int32 blocks and decoded again on every getter call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Extensions;
using UnityEngine;

public class SortedBlendDatabase
{
    /// <summary>
    /// Spacing passed to OffsetColor between neighbouring variations; 360 divided by it gives the
    /// variation count per blend, e.g. 45 gives 8.
    /// </summary>
    private float _variationStep;
    /// <summary>
    /// Set by AddBlend and cleared by RecalculateDeltas; GetBlendFromDeltaScale checks it to
    /// rebuild lazily. ReadFromStream leaves it unset, so a loaded order is used as stored.
    /// </summary>
    private bool _isDirty;
    private List<Blend> _sourceBlends = new List<Blend>();
    /// <summary>
    /// After RecalculateDeltas this is ordered from smallest to largest colour difference, and
    /// scale factors map to positions in it.
    /// </summary>
    private VariationIndex[] _variationIndicies = new VariationIndex[0];


    private List<ColorSet> _sourceColorMatches = new List<ColorSet>();
    private List<MissingSet> _sourceMissingData = new List<MissingSet>();
    private List<StaticBoardSet> _sourceBlendokuData = new List<StaticBoardSet>();
    private List<StaticBoardSet> _sourceBoxesData = new List<StaticBoardSet>();

    /// <summary>
    /// Start at opposite extremes so the first compared value replaces both; afterwards they hold
    /// the raw smallest and largest per-variation difference.
    /// </summary>
    private float _minScale = float.MaxValue;
    private float _maxScale = float.MinValue;

    public SortedBlendDatabase(float variationStep)
    {
        _variationStep = variationStep;
    }


    /// <summary>
    /// ReadFromStream disposes its BinaryReader, which also closes the given stream.
    /// </summary>
    public SortedBlendDatabase(Stream sourceStream)
    {
        ReadFromStream(sourceStream);
    }

    /// <summary>
    /// Returns null and logs an error when the resource is missing or has no bytes.
    /// </summary>
    public static SortedBlendDatabase LoadBlendDatabase(string databasePath)
    {
        SortedBlendDatabase result = null;
        var databaseResource = Resources.Load<TextAsset>(databasePath);
        if (databaseResource != null && !databaseResource.bytes.IsNullOrEmpty())
        {
            Debug.Log("Loading stored blend Database");
            using (var memoryStream = new MemoryStream(databaseResource.bytes))
            {
                result = new SortedBlendDatabase(memoryStream);
            }
        }
        else
        {
            Debug.LogError("Failed to load blend Database");
        }

        return result;
    }

    /// <summary>
    /// Ceiling and floor of the root match only when it is whole: 9 gives root 3 and true, 8 gives
    /// root about 2.83 and a gap of 1, so false. ColorSet uses it to accept n by n colour grids.
    /// </summary>
    private static bool IsPerfectSquare(double input)
    {
        var root = Math.Sqrt(input);
        return Math.Abs(Math.Ceiling(root) - Math.Floor(root)) < double.Epsilon;
    }

    /// <summary>
    /// Must mirror Write field by field; any change to one side breaks files made by the other.
    /// Disposing the reader closes targetStream.
    /// </summary>
    public void ReadFromStream(Stream targetStream)
    {
        using (BinaryReader br = new BinaryReader(targetStream))
        {
            _variationStep = br.ReadSingle();
            _minScale = br.ReadSingle();
            _maxScale = br.ReadSingle();

            int blendCount = br.ReadInt32();
            int variationsCount = br.ReadInt32();

            // Each blend occupies six bytes, start RGB then end RGB.
            _sourceBlends = new List<Blend>(blendCount);
            _variationIndicies = new VariationIndex[variationsCount];
            for (int i = 0; i < blendCount; i++)
            {
                _sourceBlends.Add(Blend.Read(br));
            }

            // Each entry is two UInt16 values, read in the already sorted order Write emitted.
            for (int i = 0; i < variationsCount; i++)
            {
                _variationIndicies[i] = new VariationIndex
                {
                    blendIndex = br.ReadUInt16(),
                    variationIndex = br.ReadUInt16()
                };
            }

            int colorMatchCount = br.ReadInt32();
            _sourceColorMatches = new List<ColorSet>();
            for (int i = 0; i < colorMatchCount; i++)
            {
                var colorSet = ColorSet.Read(br);
                _sourceColorMatches.Add(colorSet);
            }

            int missingSetCount = br.ReadInt32();
            _sourceMissingData = new List<MissingSet>();
            for (int i = 0; i < missingSetCount; i++)
            {
                var mset = MissingSet.Read(br);
                _sourceMissingData.Add(mset);
            }

            int staticLevelCount = br.ReadInt32();
            _sourceBlendokuData = new List<StaticBoardSet>();
            for (int i = 0; i < staticLevelCount; i++)
            {
                var boardSet = StaticBoardSet.Read(br);
                _sourceBlendokuData.Add(boardSet);
            }
            
            int boxesLevelCount = br.ReadInt32();
            _sourceBoxesData = new List<StaticBoardSet>();
            for (int i = 0; i < boxesLevelCount; i++)
            {
                var boardSet = StaticBoardSet.Read(br);
                _sourceBoxesData.Add(boardSet);
            }
        }
    }

    /// <summary>
    /// Disposing the writer closes targetStream, so a caller can't write further to it afterwards.
    /// </summary>
    public void Write(Stream targetStream)
    {
        var sourceBlendCount = _sourceBlends.Count;
        var sourceVariationCount = _variationIndicies.Length;

        Debug.Log($"Processing {sourceBlendCount} blends");
        Debug.Log($"Processing {sourceVariationCount} variations");
        Debug.Log($"Min {_minScale} -> Max {_maxScale}");

        using (var bw = new BinaryWriter(targetStream))
        {
            bw.Write(_variationStep);
            bw.Write(_minScale);
            bw.Write(_maxScale);

            // Counts are Int32, written before the blend and variation sections they describe so
            // the reader can size its arrays.
            bw.Write(sourceBlendCount);
            bw.Write(sourceVariationCount);

            foreach (var blend in _sourceBlends)
            {
                blend.Write(bw);
            }

            foreach (var blendVariationIndex in _variationIndicies)
            {
                bw.Write(blendVariationIndex.blendIndex);
                bw.Write(blendVariationIndex.variationIndex);
            }

            bw.Write(_sourceColorMatches.Count);
            foreach (var match in _sourceColorMatches)
            {
                match.Write(bw);
            }

            bw.Write(_sourceMissingData.Count);
            foreach (var missing in _sourceMissingData)
            {
                missing.Write(bw);
            }

            bw.Write(_sourceBlendokuData.Count);
            foreach (var blendoku in _sourceBlendokuData)
            {
                blendoku.Write(bw);
            }
            
            bw.Write(_sourceBoxesData.Count);
            foreach (var box in _sourceBoxesData)
            {
                box.Write(bw);
            }
        }
    }

    /// <summary>
    /// MemoryStream.ToArray still works after Write has closed the stream.
    /// </summary>
    public byte[] ToByteArray()
    {
        using (var targetStream = new MemoryStream())
        {
            Write(targetStream);
            return targetStream.ToArray();
        }
    }

    /// <summary>
    /// A pair already present in either order is ignored and does not set the dirty flag; the scan
    /// is linear in the blend count.
    /// </summary>
    public void AddBlend(Color32 start, Color32 end)
    {
        if (_sourceBlends.Count > 0)
        {
            foreach (var blend in _sourceBlends)
            {
                if ((blend.Start == start && blend.End == end) ||
                    (blend.Start == end && blend.End == start))
                    return;
            }
        }

        _sourceBlends.Add(new Blend(start, end));
        _isDirty = true;
    }

    /// <summary>
    /// Only the first two colours of each array are used, as start and end.
    /// </summary>
    public void AddBlend(List<Color32[]> sourceBlends)
    {
        foreach (var sourceBlend in sourceBlends)
        {
            AddBlend(sourceBlend[0], sourceBlend[1]);
        }
    }

    /// <summary>
    /// Rebuilds every variation and the min and max scale from the current blends. cutsCount is
    /// floor(360 / step) but at least 1, e.g. step 45 gives 8 variations, so 10 blends give 80
    /// entries. Blend and variation indexes are cast to ushort, so both must stay within 0 to
    /// 65535.
    /// </summary>
    public void RecalculateDeltas()
    {
        _isDirty = false;
        var blendIndex = 0;
        var cutsCount = Mathf.Max(1, Mathf.FloorToInt(360 / _variationStep));
        Debug.Log("Steps = " + cutsCount);
        var deltaValues = new List<float>();

        _minScale = float.MaxValue;
        _maxScale = float.MinValue;

        var variationCount = _sourceBlends.Count * cutsCount;
        _variationIndicies = new VariationIndex[variationCount];

        var fullIndex = 0;

        foreach (var blend in _sourceBlends)
        {
            for (var variationIndex = 0; variationIndex < cutsCount; variationIndex++)
            {
                var variation = new VariationIndex();
                variation.blendIndex = (ushort)blendIndex;
                variation.variationIndex = (ushort)variationIndex;

                // Variation k applies an offset of k times the step to both colours, e.g.
                // variation 3 at step 45 uses 135.
                var color1 = blend.Start.OffsetColor(variationIndex * _variationStep);
                var color2 = blend.End.OffsetColor(variationIndex * _variationStep);

                // The difference is the largest absolute channel gap between the two offset
                // colours in 0 to 1 units, e.g. (1,0,0) against (0.5,0.2,0) gives 0.5.
                var delta = new Vector3(
                    color2.r - color1.r,
                    color2.g - color1.g,
                    color2.b - color1.b);
                delta.x = Mathf.Abs(delta.x);
                delta.y = Mathf.Abs(delta.y);
                delta.z = Mathf.Abs(delta.z);
                var deltaValue = Mathf.Max(delta.z, Mathf.Max(delta.x, delta.y));

                _minScale = Mathf.Min(_minScale, deltaValue);
                _maxScale = Mathf.Max(_maxScale, deltaValue);

                _variationIndicies[fullIndex] = variation;
                deltaValues.Add(deltaValue);

                fullIndex++;
            }

            blendIndex++;
        }

        Debug.Log("Total Blends calculated = " + fullIndex);

        // Maps each difference into 0 to 1, e.g. min 0.1, max 0.6 and value 0.35 give 0.5.
        var diff = _maxScale - _minScale;
        for (var i = 0; i < deltaValues.Count; i++)
        {
            deltaValues[i] = (deltaValues[i] - _minScale) / diff;
        }

        // Sorts the variation entries using a copied array of the normalised values as keys. The
        // copy is then dropped, so only the new order of _variationIndicies is kept.
        Array.Sort(deltaValues.ToArray(), _variationIndicies);

        deltaValues.Clear();
        deltaValues = null;
    }


    /// <summary>
    /// Returns count blends as a flat array laid out start0, end0, start1, end1 and so on, or null
    /// when there are no variations. scaleFactor is clamped to 0 to 1 and picks a centre position
    /// in the sorted variations, e.g. 101 entries and 0.3 give position 30; the other picks are
    /// spread evenly around it.
    /// </summary>
    public Color[] GetBlendFromDeltaScale(float scaleFactor, int count = 1, float countMaxOffset = 0)
    {
        if (_isDirty)
        {
            ClipSimilar();
            RecalculateDeltas();
        }

        if (_variationIndicies.IsNullOrEmpty())
        {
            return null;
        }

        count = Mathf.Max(count, 1);

        // The spacing between picks is a random fraction of the list length up to countMaxOffset,
        // but at least one entry, e.g. 100 entries and 0.05 give a spacing of 5.
        var countOffset = countMaxOffset > 0 ? UnityEngine.Random.Range(0f, countMaxOffset) : 0;
        var relativeCountOffset = Mathf.RoundToInt(_variationIndicies.Length * countOffset);
        if (relativeCountOffset < 1)
            relativeCountOffset = 1;

        var result = new Color[count * 2];
        var clampedScale = Mathf.Clamp01(scaleFactor);
        var centerIndex = Mathf.RoundToInt(clampedScale * (_variationIndicies.Length - 1));

        var allIndicies = new int[count];
        for (var i = 0; i < count; i++)
        {
            // Centres the run on centerIndex: with count 3 and spacing 5 the offset is 5, giving
            // centre - 5, centre and centre + 5.
            var offset = Mathf.FloorToInt((count - 1) / 2f * relativeCountOffset);
            allIndicies[i] = centerIndex - offset + relativeCountOffset * i;
        }

        // A run starting below zero is shifted up as a block, e.g. -3, 2, 7 becomes 0, 5, 10,
        // which keeps the spacing.
        if (allIndicies[0] < 0)
        {
            var offset = -allIndicies[0];
            for (var i = 0; i < allIndicies.Length; i++)
            {
                allIndicies[i] += offset;
            }
        }

        // Likewise a run past the end is shifted down so its last pick is the last entry.
        if (allIndicies[allIndicies.Length - 1] >= _variationIndicies.Length)
        {
            var offset = allIndicies[allIndicies.Length - 1] - (_variationIndicies.Length - 1);
            for (var i = 0; i < allIndicies.Length; i++)
            {
                allIndicies[i] -= offset;
            }
        }

        // Clamping matters only when the run is longer than the list, e.g. 3 picks spaced 60 apart
        // on 100 entries; those picks then repeat end entries.
        var max = _variationIndicies.Length - 1;
        var min = 0;

        for (var i = 0; i < allIndicies.Length; i++)
        {
            if (allIndicies[i] < min)
            {
                allIndicies[i] = min;
            }

            if (allIndicies[i] > max)
            {
                allIndicies[i] = max;
            }

            var index = allIndicies[i];
            var variation = _variationIndicies[index];
            var current = GetBlendFromVariationIndex(variation);
            result[i * 2] = current[0];
            result[i * 2 + 1] = current[1];
        }

        return result;
    }


    /// <summary>
    /// Removes blends that nearly duplicate an earlier one. The distance is the Euclidean gap
    /// between the two starts plus the gap between the two ends, in 0 to 1 channel units. Walking
    /// backwards means removing the current blend does not shift the earlier ones still to be
    /// compared, and the earlier blend of a close pair is the one kept.
    /// </summary>
    private void ClipSimilar()
    {
        var min = float.MaxValue;
        var max = float.MinValue;
        var cleared = 0;
        for (var blendIndex = _sourceBlends.Count - 1; blendIndex >= 0; blendIndex--)
        {
            var blendA = _sourceBlends[blendIndex];
            for (var index1 = 0; index1 < blendIndex; index1++)
            {
                var blendB = _sourceBlends[index1];
                var startVector = new Vector3(
                    blendA.Start.r - blendB.Start.r,
                    blendA.Start.g - blendB.Start.g,
                    blendA.Start.b - blendB.Start.b);
                var endVector = new Vector3(
                    blendA.End.r - blendB.End.r,
                    blendA.End.g - blendB.End.g,
                    blendA.End.b - blendB.End.b);

                var current = startVector.magnitude + endVector.magnitude;

                // min and max feed only the log line below.
                if (current < min)
                {
                    min = current;
                }

                if (current > max)
                {
                    max = current;
                }

                if (current > 0.05f)
                {
                    continue;
                }

                cleared++;
                _sourceBlends.RemoveAt(blendIndex);
                // The current blend is gone, so no further comparisons are made for it.
                break;
            }
        }

        Debug.Log("Diff range = " + min + " to " + max + " clipped " + cleared);
    }


    /// <summary>
    /// scaleFactor is not clamped here, so it must be in 0 to 1; e.g. 5 sets and 0.5 give set 2.
    /// The result holds a square number of colours.
    /// </summary>
    public Color[] GetColorMatchFromScale(float scaleFactor)
    {
        if (_sourceColorMatches.IsNullOrEmpty())
        {
            return null;
        }

        return _sourceColorMatches[Mathf.RoundToInt((_sourceColorMatches.Count - 1) * scaleFactor)].GetColors().ToArray();
    }

    /// <summary>
    /// Uses the same scale mapping as GetColorMatchFromScale. When there is no data it returns
    /// false with clear colours, -1 for length and goal, and null decoys.
    /// </summary>
    public bool TryGetMissingFromScale(float scaleFactor,
        out Color startColor, out Color endColor,
        out int length, out int goal,
        out List<Color> decoys)
    {
        if (_sourceMissingData.IsNullOrEmpty())
        {
            startColor = Color.clear;
            endColor = Color.clear;
            length = -1;
            goal = -1;
            decoys = null;
            return false;
        }

        var index = Mathf.RoundToInt((_sourceMissingData.Count - 1) * scaleFactor);
        var missingSet = _sourceMissingData[index];
        startColor = missingSet.GetStartColor();
        endColor = missingSet.GetEndColor();
        length = missingSet.GetLength();
        goal = missingSet.GetGoal();
        decoys =  missingSet.GetDecoys();
        return true;
    }

    /// <summary>
    /// Variation 0 returns the stored colours directly instead of passing them through OffsetColor.
    /// </summary>
    private Color[] GetBlendFromVariationIndex(VariationIndex blendVariationIndex)
    {
        var blendIndex = blendVariationIndex.blendIndex;
        var variationIndex = blendVariationIndex.variationIndex;
        var blend = _sourceBlends[blendIndex];
        if (variationIndex == 0)
        {
            return new[] { blend.Start, blend.End };
        }

        return GenerateVariationFromBlend(blend, _variationStep * variationIndex);
    }

    /// <summary>
    /// index is a position in the sorted order, from 0 to GetMaxIndex.
    /// </summary>
    public Color[] GetBlendFromIndex(int index)
    {
        return GetBlendFromVariationIndex(_variationIndicies[index]);
    }

    private Color[] GenerateVariationFromBlend(Blend blendSource, float offsetDegrees)
    {
        var start = blendSource.Start.OffsetColor(offsetDegrees);
        var end = blendSource.End.OffsetColor(offsetDegrees);

        return new Color[] { start, end };
    }

    public float GetMin()
    {
        return _minScale;
    }

    public float GetMax()
    {
        return _maxScale;
    }

    /// <summary>
    /// Returns 0 both for an empty list and for a single entry.
    /// </summary>
    public int GetMaxIndex()
    {
        if (_variationIndicies.IsNullOrEmpty()) return 0;

        return _variationIndicies.Length - 1;
    }

    /// <summary>
    /// Reads the first three bytes as RGB; alpha is set to 255.
    /// </summary>
    private static Color GetColorFromBytes(byte[] bytes)
    {
        return new Color32(bytes[0], bytes[1], bytes[2], 255);
    }

    /// <summary>
    /// Returns null for null or empty input, and for a length that is not a multiple of 3;
    /// otherwise one colour per triple, e.g. 6 bytes give 2 colours.
    /// </summary>
    private static List<Color> GetColorsFromBytes(byte[] bytes)
    {
        if (bytes.IsNullOrEmpty()) return null;
        if (bytes.Length % 3 != 0)
        {
            Debug.LogError("Incorrect value count");
            return null;
        }

        List<Color> result = new List<Color>();
        for (int i = 0; i < bytes.Length / 3; i++)
        {
            result.Add(GetColorFromBytes(bytes.SubArray(i * 3, 3)));
        }

        return result;
    }

    /// <summary>
    /// Reads the layout GetBytes writes: an Int32 count followed by that many Int32 values.
    /// </summary>
    private static int[] GetIntsFromBytes(byte[] bytes)
    {
        var stream = new MemoryStream(bytes);
        using (var br = new BinaryReader(stream))
        {
            var indiciesCount = br.ReadInt32();
            var indicies = new int[indiciesCount];
            for (var i = 0; i < indiciesCount; i++)
            {
                indicies[i] = br.ReadInt32();
            }

            return indicies;
        }
    }

    /// <summary>
    /// Writes an Int32 count and then each value, e.g. two ints produce 12 bytes.
    /// </summary>
    private static byte[] GetBytes(IList<int> ints)
    {
        var targetStream = new MemoryStream();
        using (var bw = new BinaryWriter(targetStream))
        {
            bw.Write(ints.Count);
            for (var i = 0; i < ints.Count; i++)
            {
                bw.Write(ints[i]);
            }
        }

        return targetStream.ToArray();
    }

    /// <summary>
    /// Keeps only red, green and blue; alpha is dropped. Color arguments are converted to Color32
    /// first, which maps each channel to a byte.
    /// </summary>
    private static byte[] GetBytesFromColor(Color32 color)
    {
        var r = color.r;
        var g = color.g;
        var b = color.b;
        return new[] { r, g, b };
    }

    private static byte[] GetBytesFromColors(List<Color> colors)
    {
        var result = new byte[colors.Count * 3];
        int i = 0;
        foreach (var color in colors)
        {
            var rgb32 = GetBytesFromColor(color);
            result[i * 3] = rgb32[0];
            result[i * 3 + 1] = rgb32[1];
            result[i * 3 + 2] = rgb32[2];
            i++;
        }

        return result;
    }

    /// <summary>
    /// Sets with an invalid colour count carry no colour bytes and are left out.
    /// </summary>
    public void AddColorMatchData(List<List<Color>> colorSets)
    {
        // Sets are appended after any read from a stream.
        if (colorSets is null) return;
        foreach (var colorSet in colorSets)
        {
            var match = new ColorSet(colorSet);
            if (match.GetColors() != null) _sourceColorMatches.Add(match);
        }
    }

    /// <summary>
    /// The four lists are read in parallel by position, so each list must be at least as long as
    /// colorSets, and each colour set needs at least two colours used as start and end. Nothing is
    /// added when colorSets or goalIndicies is null or empty.
    /// </summary>
    public void AddMissingLevelData(List<List<Color>> colorSets, List<int> blendLengths, List<int> goalIndicies, List<List<Color>> decoyColors)
    {
        if (colorSets.IsNullOrEmpty() || goalIndicies.IsNullOrEmpty()) return;
        
        
        for (var i = 0; i < colorSets.Count; i++)
        {
            var missingSet = new MissingSet(colorSets[i][0], colorSets[i][1], decoyColors[i], blendLengths[i], goalIndicies[i]);
            _sourceMissingData.Add(missingSet);
        }
    }

    /// <summary>
    /// The lists are parallel by position, and each dimensions entry is width then height.
    /// </summary>
    public void AddBlendokuLevelData(List<List<int>> dimensionsSets, List<List<int>> tileIndiciesSets, List<List<Color>> colorsSets, List<List<int>> keyIndiciesSets)
    {
        for (var i = 0; i < dimensionsSets.Count; i++)
        {
            var boardSet = new StaticBoardSet(dimensionsSets[i], tileIndiciesSets[i], colorsSets[i], keyIndiciesSets[i]);
            _sourceBlendokuData.Add(boardSet);
        }
    }
    
    public void AddBoxesLevelData(List<List<int>> dimensionsSets, List<List<int>> tileIndiciesSets, List<List<Color>> colorsSets, List<List<int>> keyIndiciesSets)
    {
        for (var i = 0; i < dimensionsSets.Count; i++)
        {
            var boardSet = new StaticBoardSet(dimensionsSets[i], tileIndiciesSets[i], colorsSets[i], keyIndiciesSets[i]);
            _sourceBoxesData.Add(boardSet);
        }
    }
    

    /// <summary>
    /// An index out of range leaves zero sizes and null arrays instead of throwing.
    /// </summary>
    public void GetBlendoku(int index, out int height, out int width,
        out int[] indicies, out Color[] colors, out int[] keys)
    {
        height = 0;
        width = 0;
        indicies = null;
        colors = null;
        keys = null;

        if (index < 0 || index >= _sourceBlendokuData.Count) return;

        var target = _sourceBlendokuData[index];

        width = target.GetWidth();
        height = target.GetHeight();
        indicies = target.GetIndicies();
        colors = target.GetColors();
        keys = target.GetKeys();
    }
    
    public void GetBoxes(int index, out int height, out int width,
        out int[] indicies, out Color[] colors, out int[] keys)
    {
        height = 0;
        width = 0;
        indicies = null;
        colors = null;
        keys = null;

        if (index < 0 || index >= _sourceBoxesData.Count) return;

        var target = _sourceBoxesData[index];

        width = target.GetWidth();
        height = target.GetHeight();
        indicies = target.GetIndicies();
        colors = target.GetColors();
        keys = target.GetKeys();
    }

    /// <summary>
    /// Keeps indices and keys as GetBytes blocks and colours as RGB triples. Write prefixes each
    /// block with its byte length, so the index and key blocks also carry their own inner count.
    /// Read restores the fields in the same order.
    /// </summary>
    private struct StaticBoardSet
    {
        private readonly byte[] _indicies;
        private readonly byte[] _colors;
        private readonly byte[] _keys;

        private readonly int _width;
        private readonly int _height;

        public StaticBoardSet(List<int> dimensionsSet, List<int> indicies, List<Color> colors, List<int> keys)
        {
            _indicies = GetBytes(indicies.ToArray());
            _colors = GetBytesFromColors(colors);
            _keys = GetBytes(keys.ToArray());
            _width = dimensionsSet[0];
            _height = dimensionsSet[1];
        }

        private StaticBoardSet(byte[] indicies, byte[] colors, byte[] keys, int width, int height)
        {
            _indicies = indicies;
            _colors = colors;
            _keys = keys;
            _width = width;
            _height = height;
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(_indicies.Length);
            bw.Write(_indicies);       
            bw.Write(_colors.Length);
            bw.Write(_colors);
            bw.Write(_keys.Length);
            bw.Write(_keys);
            bw.Write(_width);
            bw.Write(_height);
        }

        public static StaticBoardSet Read(BinaryReader br)
        {
            var indiciesLength = br.ReadInt32();
            var indicies = br.ReadBytes(indiciesLength);
            var colorsLength = br.ReadInt32();
            var colors = br.ReadBytes(colorsLength);
            var keysLength = br.ReadInt32();            
            var keys = br.ReadBytes(keysLength);
            var width = br.ReadInt32();
            var height = br.ReadInt32();
            return new StaticBoardSet(indicies, colors, keys, width, height);
        }

        public int GetHeight()
        {
            return _height;
        }

        public int GetWidth()
        {
            return _width;
        }

        public int[] GetIndicies()
        {
            return GetIntsFromBytes(_indicies);
        }

        public Color[] GetColors()
        {
            return GetColorsFromBytes(_colors).ToArray();
        }

        public int[] GetKeys()
        {
            return GetIntsFromBytes(_keys);
        }
    }


    /// <summary>
    /// Start and end are fixed three-byte triples with no prefix; decoys are written with a byte
    /// length in front.
    /// </summary>
    private struct MissingSet
    {
        private readonly byte[] _start;
        private readonly byte[] _end;
        private readonly byte[] _decoys;
        private readonly int _length;
        private readonly int _goal;

        public MissingSet(Color start, Color end, List<Color> decoys, int length, int goal)
        {
            _start = GetBytesFromColor(start);
            _end = GetBytesFromColor(end);
            _decoys = GetBytesFromColors(decoys);
            _length = length;
            _goal = goal;
        }

        private MissingSet(byte[] start, byte[] end, byte[] decoys, int length, int goal)
        {
            _start = start;
            _end = end;
            _decoys = decoys;
            _length = length;
            _goal = goal;
        }

        public static MissingSet Read(BinaryReader br)
        {
            var start = br.ReadBytes(3);
            var end = br.ReadBytes(3);
            var decoyCount = br.ReadInt32();
            // The count is a byte count, not a colour count, e.g. 2 decoys give 6.
            var decoys = br.ReadBytes(decoyCount);
            var length = br.ReadInt32();
            var goal = br.ReadInt32();
            return new MissingSet(start, end, decoys, length, goal);
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(_start);
            bw.Write(_end);
            bw.Write(_decoys.Length);
            bw.Write(_decoys);            
            bw.Write(_length);
            bw.Write(_goal);
        }

        public Color GetStartColor()
        {
            return GetColorFromBytes(_start);
        }

        public Color GetEndColor()
        {
            return GetColorFromBytes(_end);
        }

        public int GetLength()
        {
            return _length;
        }

        public int GetGoal()
        {
            return _goal;
        }

        public List<Color> GetDecoys()
        {
            return GetColorsFromBytes(_decoys);
        }
    }

    /// <summary>
    /// Accepts only colour counts that are perfect squares above 1, such as 4, 9 or 16; any other
    /// count leaves _values null, so GetColors returns null.
    /// </summary>
    private struct ColorSet
    {
        private byte[] _values;

        internal ColorSet(List<Color> colors)
        {
            if (colors.IsNullOrEmpty())
            {
                _values = null;
                Debug.LogError("NULL or EMPTY colors");
                return;
            }

            var count = colors.Count;
            if (count <= 1 || !IsPerfectSquare(count))
            {
                _values = null;
                Debug.LogError("Invalid colors count " + count);
                return;
            }

            _values = GetBytesFromColors(colors);
        }

        private ColorSet(byte[] bytes)
        {
            _values = bytes;
        }

        public List<Color> GetColors()
        {
            return GetColorsFromBytes(_values);
        }

        /// <summary>
        /// Disposing the writer closes the stream, so this overload suits a stream written only
        /// once.
        /// </summary>
        public void Write(Stream stream)
        {
            using (BinaryWriter bw = new BinaryWriter(stream))
            {
                Write(bw);
            }
        }

        public static ColorSet Read(Stream targetStream)
        {
            using (BinaryReader br = new BinaryReader(targetStream))
            {
                return Read(br);
            }
        }

        public static ColorSet Read(BinaryReader br)
        {
            var valuesLength = br.ReadInt32();
            return new ColorSet(br.ReadBytes(valuesLength));
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(_values.Length);
            bw.Write(_values);
        }
    }

    /// <summary>
    /// Six bytes, start RGB then end RGB; Start and End decode a slice on each access.
    /// </summary>
    private struct Blend
    {
        private readonly byte[] _values;

        internal Blend(Color32 start, Color32 end)
        {
            var startBytes = GetBytesFromColor(start);
            var endBytes = GetBytesFromColor(end);
            _values = new[] { startBytes[0], startBytes[1], startBytes[2], endBytes[0], endBytes[1], endBytes[2] };
        }

        public Blend(byte[] byteArray)
        {
            _values = byteArray;
        }

        internal Color Start => GetColorFromBytes(_values.SubArray(0, 3));
        internal Color End => GetColorFromBytes(_values.SubArray(3, 3));

        public byte[] ToByteArray()
        {
            return _values;
        }

        public void Write(Stream targetStream)
        {
            using (BinaryWriter bw = new BinaryWriter(targetStream))
            {
                Write(bw);
            }
        }

        public static Blend Read(Stream targetStream)
        {
            using (BinaryReader br = new BinaryReader(targetStream))
            {
                return Read(br);
            }
        }

        public void Write(BinaryWriter bw)
        {
            bw.Write(_values);
        }

        public static Blend Read(BinaryReader br)
        {
            return new Blend(br.ReadBytes(6));
        }
    }

    /// <summary>
    /// Locates a blend and its offset multiple; it takes four bytes in the file.
    /// </summary>
    private struct VariationIndex
    {
        public ushort blendIndex;
        public ushort variationIndex;
    }
}
