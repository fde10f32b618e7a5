/*
 * Runs legacy SQL that uses positional ? markers through an ISqlExecuter. Both entry points fetch
 * the executer first, then have TransformQuery rewrite the text. Empty parameters whose flag asks
 * for it are written into the SQL as NULL or DEFAULT and dropped from the parameter array. Each
 * remaining marker becomes a named :n placeholder, with its value stored under key n. FindMarker,
 * used in both steps, ignores any ? inside single quotes.
 */
using System;
using Infrastructure.Data;
using Infrastructure.Framework.Execution;
using XSharp;

namespace Library_XSharp
{
    public static class VoQueryLegacy
    {
        /// <summary>
        /// Compared with UsualType to tell an array flag argument from a logic one.
        /// </summary>
        private const uint UsualTypeArray = 5U;

        private const uint UsualTypeLogic = 8U;



        /// <summary>
        /// Read only when the DI container instance is null.
        /// </summary>
        public static ISqlExecuter StaticExecuterDoNotEverUse { get; set; }



        internal static ISqlEnumerableResult ExecuteQueryToResult(string cQuery, __Array aParams, __Usual uReplaceEmptyWithNull)
        {
            ISqlExecuter executer = GetExecuter();
            TransformedQuery transformed = TransformQuery(cQuery, aParams, uReplaceEmptyWithNull);
            return executer.ExecuteQuery(transformed.Query, transformed.ParamDictionary);
        }



        internal static bool ExecuteNonQuery(string cQuery, __Array aParams, __Usual uReplaceEmptyWithNull)
        {
            ISqlExecuter executer = GetExecuter();
            TransformedQuery transformed = TransformQuery(cQuery, aParams, uReplaceEmptyWithNull);
            return executer.ExecuteNonQuery(transformed.Query, transformed.ParamDictionary);
        }



        private static ISqlExecuter GetExecuter()
        {
            ISqlExecuter executer;
            IContainerGet container = Frontend.Infrastructure.DI.Container.Instance;
            // When a container exists, its answer is final: a null from it is not replaced by the
            // static executer but raises the exception below.
            if (container != null)
            {
                executer = container.Get<ISqlExecuter>();
            }
            else
            {
                executer = StaticExecuterDoNotEverUse;
            }
            if (executer == null)
            {
                throw new ArgumentException("Unable to get ISqlExecuter");
            }
            return executer;
        }



        private static TransformedQuery TransformQuery(string cQuery, __Array aParams, __Usual uReplaceEmptyWithNull)
        {
            uint nParam = 1U;
            bool lReplaceEmpty = true;
            __Array aReplaceFlags = new __Array(new __Usual[0]);
            bool lReplaced = false;

            // Only a logic argument can switch replacement off; NIL, an array or any other type
            // leaves it on.
            if (XSharp.RT.Functions.UsualType(uReplaceEmptyWithNull) == UsualTypeLogic)
            {
                lReplaceEmpty = (bool)uReplaceEmptyWithNull;
            }

            if (lReplaceEmpty)
            {
                // A non-array argument becomes one true flag per parameter, so NIL behaves like
                // true. An array is used as it is, and the deletions below shrink both it and
                // aParams in place, so the caller sees the shorter arrays too.
                if (XSharp.RT.Functions.UsualType(uReplaceEmptyWithNull) != UsualTypeArray)
                {
                    for (nParam = 1U; nParam <= XSharp.RT.Functions.ALen(aParams); nParam++)
                    {
                        XSharp.RT.Functions.AAdd(aReplaceFlags, (__Usual)lReplaceEmpty);
                    }
                }
                else
                {
                    aReplaceFlags = (__Array)uReplaceEmptyWithNull;
                }

                for (nParam = 1U; nParam <= XSharp.RT.Functions.ALen(aParams); nParam++)
                {
                    if (XSharp.RT.Functions.Empty(aParams[(int)nParam - 1]))
                    {
                        lReplaced = false;
                        __Usual uFlag = aReplaceFlags[(int)nParam - 1];
                        // Only empty parameters reach this check. Logic true or the number 1
                        // writes NULL, 99 writes DEFAULT, and any other flag keeps the parameter
                        // bound.
                        if (XSharp.RT.Functions.IsLogic(uFlag) && uFlag == (__Usual)true)
                        {
                            // Replaces only the nParam-th marker, so the flag's position has to
                            // match the marker's position.
                            cQuery = ReplaceMarker(cQuery, nParam, "NULL");
                            lReplaced = true;
                        }
                        if (XSharp.RT.Functions.IsNumeric(uFlag))
                        {
                            if (uFlag == (__Usual)1)
                            {
                                cQuery = ReplaceMarker(cQuery, nParam, "NULL");
                                lReplaced = true;
                            }
                            if (uFlag == (__Usual)99)
                            {
                                cQuery = ReplaceMarker(cQuery, nParam, "DEFAULT");
                                lReplaced = true;
                            }
                        }
                        if (lReplaced)
                        {
                            // The replaced marker is no longer a ?, so removing its parameter and
                            // flag keeps later parameters aligned with the remaining markers.
                            // nParam steps back to re-read the position that moved up. Example:
                            // a=? AND b=? AND c=? with parameters 5, empty, 7 and all flags true
                            // becomes a=? AND b=NULL AND c=? with parameters 5 and 7.
                            XSharp.RT.Functions.ADel(aParams, nParam);
                            XSharp.RT.Functions.ADel(aReplaceFlags, nParam);
                            XSharp.RT.Functions.ASize(aParams, XSharp.RT.Functions.ALen(aParams) - 1U);
                            XSharp.RT.Functions.ASize(aReplaceFlags, XSharp.RT.Functions.ALen(aReplaceFlags) - 1U);
                            nParam--;
                        }
                    }
                }
            }

            ParamDictionary paramDictionary = new ParamDictionary();
            nParam = 1U;
            int nPos;
            // The first remaining marker is taken each time, and the inserted text holds no ?, so
            // the loop ends. Continuing the example: a=:1 AND b=NULL AND c=:2, each followed by a
            // space, with key 1 bound to 5 and key 2 to 7.
            while ((nPos = FindMarker(cQuery, 1U)) >= 0)
            {
                cQuery = cQuery.Remove(nPos, 1);
                cQuery = cQuery.Insert(nPos, ":" + nParam.ToString() + " ");
                string cKey = nParam.ToString();
                object oValue = null;
                __Usual uParam = aParams[(int)nParam - 1];
                // Floats are passed as double, .NET DateTime values unchanged, VO dates converted
                // to DateTime, and NIL as DBNull.Value; anything else is passed as its underlying
                // object.
                if (XSharp.RT.Functions.IsFloat(uParam))
                {
                    oValue = (double)uParam;
                }
                else if (__Usual.ToObject(uParam) is DateTime)
                {
                    oValue = __Usual.ToObject(uParam);
                }
                else if (XSharp.RT.Functions.IsDate(uParam))
                {
                    oValue = (DateTime)(__Date)uParam;
                }
                else
                {
                    oValue = __Usual.ToObject(uParam);
                    if (uParam == __Usual._NIL)
                    {
                        oValue = DBNull.Value;
                    }
                }
                paramDictionary.Add(cKey, oValue);
                nParam++;
            }

            return new TransformedQuery { Query = cQuery, ParamDictionary = paramDictionary };
        }



        /// <summary>
        /// The position of the nth "?" marker (1-based), skipping text in single quotes; -1 when
        /// there is none.
        /// </summary>
        private static int FindMarker(string cQuery, uint n)
        {
            bool lQuoted = false;
            // Each single quote toggles the quoted state, so a doubled quote inside a literal
            // toggles twice and changes nothing. n counts down and must start at 1 or more.
            // Example: x='?' AND y=? with n 1 returns the position of the second ?.
            for (int i = 0; i < cQuery.Length; i++)
            {
                if (cQuery[i] == '\'')
                {
                    lQuoted = !lQuoted;
                }
                else if (!lQuoted && cQuery[i] == '?' && --n == 0)
                {
                    return i;
                }
            }
            return -1;
        }



        private static string ReplaceMarker(string cQuery, uint n, string cReplacement)
        {
            int nPos = FindMarker(cQuery, n);
            // With no nth marker, the query is returned unchanged.
            return nPos < 0 ? cQuery : cQuery.Remove(nPos, 1).Insert(nPos, cReplacement);
        }
    }
}
