using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Segment pattern., note that the list of segments need to be head ro tail.
/// </summary>
public class LevelSegmentPattern : IEnumerable<LevelSegment>, IEnumerable
{
    public enum Type
    {

        Linear,
        Shuffle,
        Random
    }

    private LevelSegmentPattern.Type type;

    public List<LevelSegment> segments;

    /// <summary>
    /// Initializes a new instance of the <see cref="LevelSegmentPattern"/> class.
    /// </summary>
    /// <param name="type">Type.</param>
    public LevelSegmentPattern(LevelSegmentPattern.Type type)
    {
        this.type = type;
        this.segments = new List<LevelSegment>();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Adds a segment.
    /// </summary>
    /// <param name="s">The Level Segment.</param>
    public void AddSegment(LevelSegment s)
    {
        this.segments.Add(s);
    }

    /// <summary>
    /// Length of the level.
    /// </summary>
    /// <returns>an integer.</returns>
    public int Length()
    {
        int total = 0;
        foreach (LevelSegment levelSegment in this.segments)
        {
            total += levelSegment.length;
        }
        return total;
    }

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    /// <returns>The enumerator.</returns>
    public IEnumerator<LevelSegment> GetEnumerator()
    {
        switch (this.type)
        {
            case LevelSegmentPattern.Type.Random:
                {
                    int i = 0;
                    while (i < this.segments.Count)
                    {
                        int j = UnityEngine.Random.Range(0, this.segments.Count);
                        yield return this.segments[j];
                        i++;
                    }
                    break;
                }
            case LevelSegmentPattern.Type.Shuffle:
                foreach (LevelSegment s in LevelSegmentPattern.Shuffle(new List<LevelSegment>(this.segments)))
                {
                    yield return s;
                }
                break;
            default:
                foreach (LevelSegment s in this.segments)
                {
                    yield return s;
                }
                break;
        }
    }

    private static List<LevelSegment> Shuffle(List<LevelSegment> list)
    {
        List<LevelSegment> segments = new List<LevelSegment>();
        while (list.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, list.Count);
            segments.Add(list[index]);
            list.RemoveAt(index);
        }
        return segments;
    }
}
