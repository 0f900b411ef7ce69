using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's share of 2D physics, which the engine stand-in leaves out: gravity for the player and
/// the contacts between overlapping colliders, reported through SendMessage as Unity reports them.
/// </summary>
public static class Physics
{
    public const float Gravity = 20f;
    static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    /// <summary>Pulls the body down until its collider rests on top of the ground's.</summary>
    public static void Fall(Rigidbody2D body, Collider2D ground)
    {
        if (!body || !ground || body.transform.parent != null) return;
        float bottom = body.GetComponent<Collider2D>().bounds.min.y, top = ground.bounds.max.y;
        if (bottom > top + 0.001f || body.velocity.y > 0)
            body.velocity.y -= Gravity * Time.fixedDeltaTime;
        else if (body.velocity.y < 0)
        {
            body.velocity.y = 0;
            body.transform.position += new Vector3(0, top - bottom, 0);
        }
    }

    /// <summary>
    /// Enter, stay and exit messages for every pair of enabled colliders that overlap and are not
    /// on one Rigidbody2D, where at least one has a body; a trigger on either side makes it a
    /// trigger contact.
    /// </summary>
    public static void ReportContacts()
    {
        var colliders = new List<Collider2D>();
        var bodies = new List<Rigidbody2D>();
        foreach (var c in Object.FindObjectsOfType<Collider2D>())
            if (c.enabled)
            {
                colliders.Add(c);
                bodies.Add(Body(c));
            }
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                if (bodies[i] != bodies[j] && Overlap(a.bounds, b.bounds))
                    now.Add((a, b));
            }
        foreach (var pair in now)
            Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
        foreach (var pair in touching)
            if (!now.Contains(pair) && pair.Item1 && pair.Item2) Send(pair, "Exit");
        touching.Clear();
        touching.UnionWith(now);
    }

    // The nearest Rigidbody2D up the hierarchy: colliders on one body make no contact.
    static Rigidbody2D Body(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            var body = t.GetComponent<Rigidbody2D>();
            if (body) return body;
        }
        return null;
    }

    static bool Overlap(Bounds a, Bounds b)
    {
        return a.min.x <= b.max.x + 0.01f && b.min.x <= a.max.x + 0.01f && a.min.y <= b.max.y + 0.01f && b.min.y <= a.max.y + 0.01f;
    }

    static void Send((Collider2D a, Collider2D b) pair, string phase)
    {
        if (pair.a.isTrigger || pair.b.isTrigger)
        {
            if (phase == "Stay") return;
            pair.a.SendMessage("OnTrigger" + phase + "2D", pair.b);
            if (pair.b) pair.b.SendMessage("OnTrigger" + phase + "2D", pair.a);
        }
        else
        {
            pair.a.SendMessage("OnCollision" + phase + "2D", new Collision2D(pair.b));
            if (pair.b) pair.b.SendMessage("OnCollision" + phase + "2D", new Collision2D(pair.a));
        }
    }
}
