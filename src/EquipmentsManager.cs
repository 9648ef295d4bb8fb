/*
 * Holds the fixed catalogue of wearable items and answers queries on it. AvailableEquipments
 * builds a new list on every call, in the written order. The category and level filter starts from
 * that list. The id and texture helpers both run the filter, so for equal arguments their arrays
 * line up index for index. Categories are matched exactly, and the texture helper lowercases the
 * category it passes on.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentsManager
{
    /// <summary>
    /// Ids group by thousands: 1xxx are Hats, 2xxx Gloves and 3xxx Shorts. EquipmentScript loads
    /// sprites named by these ids. The list is not in id order (2002 comes before 2001), and
    /// callers see that order. Every item is constructed anew on each call, so changes to a
    /// returned item never reach later calls.
    /// </summary>
    public static List<GLEquipment> AvailableEquipments() {
        List<GLEquipment> availableEquipments = new List<GLEquipment> {
            new GLEquipment (1010, "Hats", 10f, 0f, 1, 5f),
            new GLEquipment (1011, "Hats", 10f, 0f, 1, 5f),
            new GLEquipment (1012, "Hats", 10f, 0f, 1, 5f),
            new GLEquipment (1013, "Hats", 20f, 0f, 1, 5f),
            new GLEquipment (1014, "Hats", 20f, 0f, 1, 5f),
            new GLEquipment (1015, "Hats", 20f, 0f, 1, 5f),
            new GLEquipment (1020, "Hats", 30f, 0f, 1, 10f),
            new GLEquipment (1021, "Hats", 30f, 0f, 1, 10f),
            new GLEquipment (1022, "Hats", 30f, 0f, 1, 10f),
            new GLEquipment (1023, "Hats", 40f, 0f, 1, 10f),
            new GLEquipment (1024, "Hats", 40f, 0f, 1, 10f),
            new GLEquipment (1025, "Hats", 40f, 0f, 1, 10f),
            new GLEquipment (1026, "Hats", 50f, 0f, 1, 20f),
            new GLEquipment (1027, "Hats", 50f, 0f, 1, 20f),
            new GLEquipment (1028, "Hats", 50f, 0f, 1, 20f),
            new GLEquipment (1029, "Hats", 60f, 0f, 1, 20f),
            new GLEquipment (1031, "Hats", 60f, 0f, 1, 20f),
            new GLEquipment (1032, "Hats", 60f, 0f, 1, 20f),
            new GLEquipment (1033, "Hats", 80f, 1f, 1, 30f),
            new GLEquipment (1034, "Hats", 80f, 1f, 1, 30f),
            new GLEquipment (1035, "Hats", 80f, 1f, 1, 30f),
            new GLEquipment (1036, "Hats", 100f, 2f, 1, 30f),
            new GLEquipment (1037, "Hats", 100f, 2f, 1, 30f),
            new GLEquipment (1038, "Hats", 100f, 2f, 1, 30f),
            new GLEquipment (1051, "Hats", 120f, 3f, 1, 40f),
            new GLEquipment (1052, "Hats", 120f, 3f, 1, 40f),
            new GLEquipment (1053, "Hats", 120f, 3f, 1, 40f),
            new GLEquipment (1054, "Hats", 150f, 4f, 1, 40f),
            new GLEquipment (1055, "Hats", 150f, 4f, 1, 40f),
            new GLEquipment (1056, "Hats", 150f, 4f, 1, 40f),
            new GLEquipment (1057, "Hats", 180f, 5f, 1, 40f),
            new GLEquipment (1058, "Hats", 180f, 5f, 1, 40f),
            new GLEquipment (1059, "Hats", 180f, 5f, 1, 40f),
            new GLEquipment (2000, "Gloves", 10f, 0f, 0, 5f),
            new GLEquipment (2002, "Gloves", 10f, 0f, 0, 5f),
            new GLEquipment (2001, "Gloves", 10f, 0f, 0, 5f),
            new GLEquipment (2003, "Gloves", 20f, 0f, 0, 5f),
            new GLEquipment (2004, "Gloves", 20f, 0f, 0, 5f),
            new GLEquipment (2005, "Gloves", 20f, 0f, 0, 5f),
            new GLEquipment (2010, "Gloves", 30f, 0f, 0, 10f),
            new GLEquipment (2011, "Gloves", 30f, 0f, 0, 10f),
            new GLEquipment (2012, "Gloves", 40f, 0f, 0, 10f),
            new GLEquipment (2013, "Gloves", 40f, 0f, 0, 10f),
            new GLEquipment (2014, "Gloves", 40f, 0f, 0, 10f),
            new GLEquipment (2020, "Gloves", 50f, 0f, 0, 20f),
            new GLEquipment (2021, "Gloves", 50f, 0f, 0, 20f),
            new GLEquipment (2022, "Gloves", 50f, 0f, 0, 20f),
            new GLEquipment (2023, "Gloves", 60f, 0f, 0, 20f),
            new GLEquipment (2024, "Gloves", 60f, 0f, 0, 20f),
            new GLEquipment (2025, "Gloves", 60f, 0f, 0, 20f),
            new GLEquipment (2026, "Gloves", 80f, 1f, 0, 30f),
            new GLEquipment (2027, "Gloves", 80f, 1f, 0, 30f),
            new GLEquipment (2028, "Gloves", 100f, 2f, 0, 30f),
            new GLEquipment (2029, "Gloves", 100f, 2f, 0, 30f),
            new GLEquipment (2051, "Gloves", 120f, 3f, 0, 40f),
            new GLEquipment (2052, "Gloves", 120f, 3f, 0, 40f),
            new GLEquipment (2053, "Gloves", 120f, 3f, 0, 40f),
            new GLEquipment (2054, "Gloves", 150f, 4f, 0, 40f),
            new GLEquipment (2055, "Gloves", 150f, 4f, 0, 40f),
            new GLEquipment (2056, "Gloves", 180f, 5f, 0, 40f),
            new GLEquipment (2057, "Gloves", 180f, 5f, 0, 40f),
            new GLEquipment (3000, "Shorts", 10f, 0f, 2, 5f),
            new GLEquipment (3001, "Shorts", 10f, 0f, 2, 5f),
            new GLEquipment (3002, "Shorts", 10f, 0f, 2, 5f),
            new GLEquipment (3003, "Shorts", 20f, 0f, 2, 5f),
            new GLEquipment (3004, "Shorts", 20f, 0f, 2, 5f),
            new GLEquipment (3005, "Shorts", 20f, 0f, 2, 5f),
            new GLEquipment (3010, "Shorts", 30f, 0f, 2, 10f),
            new GLEquipment (3011, "Shorts", 30f, 0f, 2, 10f),
            new GLEquipment (3012, "Shorts", 30f, 0f, 2, 10f),
            new GLEquipment (3013, "Shorts", 40f, 0f, 2, 10f),
            new GLEquipment (3014, "Shorts", 40f, 0f, 2, 10f),
            new GLEquipment (3020, "Shorts", 50f, 0f, 2, 20f),
            new GLEquipment (3021, "Shorts", 50f, 0f, 2, 20f),
            new GLEquipment (3022, "Shorts", 60f, 0f, 2, 20f),
            new GLEquipment (3023, "Shorts", 60f, 0f, 2, 20f),
            new GLEquipment (3030, "Shorts", 80f, 1f, 2, 30f),
            new GLEquipment (3031, "Shorts", 80f, 1f, 2, 30f),
            new GLEquipment (3033, "Shorts", 80f, 1f, 2, 30f),
            new GLEquipment (3034, "Shorts", 100f, 2f, 2, 30f),
            new GLEquipment (3035, "Shorts", 100f, 2f, 2, 30f),
            new GLEquipment (3040, "Shorts", 120f, 3f, 2, 40f),
            new GLEquipment (3041, "Shorts", 120f, 3f, 2, 40f),
            new GLEquipment (3042, "Shorts", 150f, 4f, 2, 40f),
            new GLEquipment (3043, "Shorts", 150f, 4f, 2, 40f),
            new GLEquipment (3044, "Shorts", 180f, 5f, 2, 40f),
            new GLEquipment (3045, "Shorts", 180f, 5f, 2, 40f),
            new GLEquipment (3046, "Shorts", 180f, 5f, 2, 40f)
        };
        return availableEquipments;
    }

    /// <summary>
    /// Walks the catalogue once in list order and copies matching items into a new array. Gloves
    /// therefore come back as 2000, 2002, 2001 and so on, as far as the level admits them.
    /// </summary>
    public static GLEquipment[] AvailableEquipmentsByCategory(string category, int level) {
        List<GLEquipment> availableEquipmentsFiltered = new List<GLEquipment>();

        List<GLEquipment> availableEquipments = AvailableEquipments();
        foreach (GLEquipment e in availableEquipments) {
            // String.Equals is case-sensitive, so "hats" matches nothing. An item passes when its
            // minimumLevel is at or below level, so raising the level only adds items.
            if (e.category.Equals(category) && e.minimumLevel <= level) {
                availableEquipmentsFiltered.Add(e);
            }
        }

        // An empty array, not null, comes back when nothing matches.
        return availableEquipmentsFiltered.ToArray();
    }

    /// <summary>
    /// Returns only the ids of the filtered items, in the same order AvailableEquipmentsByCategory
    /// gives them.
    /// </summary>
    public static int[] AvailableEquipmentsIdsByCategory(string category, int level) {
        List<int> availableIds = new List<int>();

        GLEquipment[] availableEquipmentsFiltered = AvailableEquipmentsByCategory(category, level);
        foreach (GLEquipment e in availableEquipmentsFiltered) {
            availableIds.Add(e.id);
        }
        return availableIds.ToArray();
    }

    public static Texture2D[] LoadEquipmentImagesByCategory(string category, int level) {
        List<Texture2D> images = new List<Texture2D>();

        // The same filter as the id helper, so texture i and id i describe one item for equal
        // arguments.
        GLEquipment[] availableEquipmentsFiltered = AvailableEquipmentsByCategory(category, level);
        foreach (GLEquipment e in availableEquipmentsFiltered) {
            // The lowercased category is the first argument, so "Hats" becomes "hats", the same
            // value SetHats passes. Each texture is named by the item's image field.
            images.Add(SpriteHelper.LoadTexture2DByName(category.ToLower(), e.image));
        }

        return images.ToArray();
    }

    /// <summary>
    /// Scans the whole catalogue and keeps the last item whose id matches; ids in the list are
    /// unique, so only one can match. An unknown id returns a GLEquipment from the parameterless
    /// constructor rather than null, so a null check cannot detect a miss.
    /// </summary>
    public static GLEquipment GetEquipmentById(int id) {
        GLEquipment eqOut = new GLEquipment();
        foreach (GLEquipment e in AvailableEquipments()) {
            if (e.id == id) {
                eqOut = e;
            }
        }
        return eqOut;
    }
}
