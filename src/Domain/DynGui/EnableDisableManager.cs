using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.DynGui
{
    /// <summary>
    /// Keeps the enabled/disabled-by links of a DynGui definition valid while the editor copies
    /// and moves its nodes. A field's EnabledDisabledBy holds the field, group element and group
    /// number (entries 0 to 2) of a Boolean field on the same flag. Copies and moves are noted as
    /// they happen; UpdateEnableDisabledByValues rewrites the links afterwards. It also names the
    /// tables of the definition, for the re-key UPDATE of the last move.
    /// </summary>
    public class EnableDisableManager
    {
        private readonly Dictionary<FieldCache, FieldCache> copies = new Dictionary<FieldCache, FieldCache>();
        private readonly List<(FieldCache Field, string OldNo, List<FieldCache> Dependents, bool CrossFlags)> moves =
            new List<(FieldCache, string, List<FieldCache>, bool)>();
        private readonly HashSet<FlagCache> changedFlags = new HashSet<FlagCache>();

        public EnableDisableManager(string groupTableName, string groupElementTableName, string fieldTableName)
        {
            GroupTableName = groupTableName;
            GroupElementTableName = groupElementTableName;
            FieldTableName = fieldTableName;
        }

        public string GroupTableName { get; }

        public string GroupElementTableName { get; }

        public string FieldTableName { get; }

        /// <summary>The re-key UPDATE of the node moved last.</summary>
        public MovedDynDataCache MovedDynDataCache { get; set; }

        /// <summary>Notes that copy was made from source; links among copied fields are moved to the copies.</summary>
        public void NofityFieldWasCopied(FieldCache source, FieldCache copy)
        {
            copies[source] = copy;
        }

        /// <summary>
        /// Notes that field is about to move (it still has its old numbers). The fields linked to
        /// it follow it, or lose the link when it leaves the flag.
        /// </summary>
        public void NotifyFieldWasMoved(FieldCache field, bool crossFlags)
        {
            var flag = field.GroupElement.Group.Flag;
            var dependents = FieldsOf(flag).Where(f => f != field && LinkedNo(f) == field.No).ToList();
            moves.Add((field, field.No, dependents, crossFlags));
        }

        /// <summary>Notes that nodes left or entered the flag; its links are checked on the next update.</summary>
        public void NotifyFlagWasChanged(FlagCache flag)
        {
            changedFlags.Add(flag);
        }

        /// <summary>
        /// Rewrites the links noted since the last call. Returns true when a field's
        /// EnabledDisabledBy changed, so the definition must be saved again.
        /// </summary>
        public bool UpdateEnableDisabledByValues()
        {
            var changed = false;

            foreach (var move in moves)
            {
                foreach (var dependent in move.Dependents)
                {
                    var sameFlag = dependent.GroupElement.Group.Flag == move.Field.GroupElement.Group.Flag;
                    changed |= SetLink(dependent, move.CrossFlags || !sameFlag ? null : move.Field);
                }
            }

            foreach (var pair in copies)
            {
                var copy = pair.Value;
                var linkedNo = LinkedNo(pair.Key);
                if (linkedNo == null)
                {
                    continue;
                }

                // A copy whose switch field was copied with it is linked to the copy of the switch.
                var copiedSwitch = copies.FirstOrDefault(c => c.Key.No == linkedNo).Value;
                if (copiedSwitch != null && copiedSwitch.GroupElement.Group.Flag == copy.GroupElement.Group.Flag)
                {
                    changed |= SetLink(copy, copiedSwitch);
                }
            }

            // A field left linked to a field its flag no longer holds loses the link.
            foreach (var flag in changedFlags)
            {
                var numbers = new HashSet<string>(FieldsOf(flag).Select(f => f.No));
                foreach (var field in FieldsOf(flag).Where(f => LinkedNo(f) != null && !numbers.Contains(LinkedNo(f))).ToList())
                {
                    changed |= SetLink(field, null);
                }
            }

            moves.Clear();
            copies.Clear();
            changedFlags.Clear();
            return changed;
        }

        private static IEnumerable<FieldCache> FieldsOf(FlagCache flag)
        {
            return flag.Groups.SelectMany(g => g.GroupElements).SelectMany(e => e.Fields);
        }

        /// <summary>The No of the field that enables/disables the given field, null without a link.</summary>
        private static string LinkedNo(FieldCache field)
        {
            var link = field.EnabledDisabledBy;
            if (link == null || link.Length < 3 || link.Take(3).All(string.IsNullOrWhiteSpace))
            {
                return null;
            }

            return field.GroupElement.Group.Flag.FlagNo + link[2].Trim() + link[1].Trim() + link[0].Trim();
        }

        private static bool SetLink(FieldCache field, FieldCache switchField)
        {
            string[] link;
            if (switchField == null)
            {
                link = Array.Empty<string>();
            }
            else
            {
                link = (string[])field.EnabledDisabledBy.Clone();
                link[0] = switchField.FieldNo;
                link[1] = switchField.GroupElementNo;
                link[2] = switchField.GroupNo;
            }

            var old = field.EnabledDisabledBy ?? Array.Empty<string>();
            field.EnabledDisabledBy = link;
            return !old.SequenceEqual(link);
        }
    }
}
