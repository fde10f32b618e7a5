/*
 * Models one project room backed by the room table. It loads its fields from one row, and that row
 * also carries computed columns for the type texts, the gross/net factor of the room's level and
 * whether any equipment lists exist. Edits to plain fields set lHasChanged, and Save writes them
 * back in one UPDATE. Square-metre parts, zones, levels above the room, measurements and
 * per-equipment-list data are read lazily and cached on the instance. The RFP, surface treatment
 * and equipment states change through database functions, after which the room reloads with
 * Load(null), which also empties the equipment cache. Occurrence, image and file lists come from
 * queries that, for rooms tied to a standard room, also return that room's read-only rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torvoza.Galtenix.Library;
using Domain;
using Domain.Services;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Preferences;
using Torvoza.Galtenix.Classes;
using System.Windows.Controls;
using Domain.DynGui;
using Frontend.Controls.WPF;
using Infrastructure;
using XSharp.Internal;
using Array = XSharp.__Array;
using Float = XSharp.__Float;
using Usual = XSharp.__Usual;
using Logic = System.Boolean;
using Functions = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
    public class Room : AbstractRoom
    {

        /// <summary>
        /// Id of the room_function_structure row this room hangs under, taken from the room.level
        /// column; the gross/net factor is looked up through the same id.
        /// </summary>
        protected         Int32 nLevel;
        /// <summary>
        /// Id of the standard room the RFP is tied to; the image and file queries pass it as the
        /// second parameter when the RFP type is FROM_STANDARD or DERIVED.
        /// </summary>
        protected         Int32 nRFPStandardRoom;
        protected         Int32 nRoomSurfaceTreatmentStandardRoom;
        /// <summary>
        /// Stored unrounded as read from the database, but both the getter and setter of ActualSqm
        /// round to two decimals.
        /// </summary>
        protected         Float nActualSqm;
        protected         Float nTreatmentHeight;
        protected         Float nTreatmentCircumference;
        protected         String cDrawingName;
        protected         String cDrawingNumber;
        protected         String cArcitectNumber;
        protected         String cRFPTypeText;
        protected         String cUserRoomNumber;
        protected         String cDescription;
        protected         String cRoomSurfaceTreatmentTypeText;
        protected         String cProjectNo;
        protected         String cProjectName;
        /// <summary>
        /// Lazily filled by GetLevelsAboveRoom; each entry is a two-element array of structure
        /// level name and "no - name" text.
        /// </summary>
        protected         Array aLevelsAboveRoom;
        /// <summary>
        /// Lazily filled by LoadSqms; each entry is a two-element array of sqm part name and its
        /// Float value, in query order.
        /// </summary>
        protected         Array aSqm;
        protected         Array aRoomNames;
        protected         Logic lHasAnyEquipmentList;
        /// <summary>
        /// Factor of the room's level from room_function_structure; zero is treated as "no factor"
        /// by ProgrammedGrossSqm.
        /// </summary>
        protected         Float nGrossNetFactor;
        /// <summary>
        /// Set before the room_sqm query runs, so LoadSqms queries once per instance unless called
        /// with lForce.
        /// </summary>
        protected         Logic lSqmLoaded;
        /// <summary>
        /// Snapshot of the Measurements list taken by GetMeasurement; it is rebuilt only after
        /// MeasurementsRead is set back to false.
        /// </summary>
        protected         Array aCachedMeasurements;
        protected         Logic lMeasurementsRead;
        /// <summary>
        /// Mirrors the room.deleted column; Mark and Unmark change it only when their UPDATE
        /// succeeds, and it is separate from lDeleted, which tracks actual row deletion.
        /// </summary>
        protected         Logic lMarked;
        protected         RoomLevel oRoomLevel;
        /// <summary>
        /// These three dictionaries are keyed by equipment list type and filled together by
        /// GetRoomEquipmentData; ClearEquipmentCache replaces all three so the next lookup
        /// re-queries.
        /// </summary>
        private           IDictionary<EquipmentListType, Int32> _cacheStandardRoom;
        private           IDictionary<EquipmentListType, Int32> _cacheType;
        private           IDictionary<EquipmentListType, String> _cacheTypeText;

        /// <summary>
        /// Same column list that Load and LoadFromFuncNo use, without a WHERE clause, so callers
        /// can read many rooms and hand each row to the constructor with lLoad set; _DoLoad expects
        /// exactly these column names, including room_rfp_type, which PostgreSQL names after the
        /// function.
        /// </summary>
        public static String Query {
            get {
                return "SELECT r.*, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists  FROM room r";
            }
        }

        public virtual String AreaUnit {
            get {
                // Without a project there is no unit to report, so a fixed placeholder is shown
                // instead of failing.
                if (oProject == null) {
                    return "??";
                }
                return oProject.AreaUnit;
            }
        }

        public virtual RoomLevel RoomLevel {
            get {
                return this.oRoomLevel;
            }
            set {
                this.oRoomLevel = value;
            }
        }

        public virtual Float ProgrammedGrossSqm {
             get {
                // A zero factor means no factor is set, so the net area is returned unchanged; for
                // example 20 sqm with factor 1.2 gives 24, while 20 sqm with factor 0 gives 20.
                if(nGrossNetFactor==(Float)0) {
                    return nProgrammedSqm;
                } else {
                    return nProgrammedSqm * nGrossNetFactor;
                }
            }
        }

        public virtual Float ActualSqm {
            get {
                return XSharp.RT.Functions.Round(nActualSqm, 2);
            }
            set {
                var newActualSqm = value;
                // Rounding before the comparison means a value that differs only past two decimals
                // does not count as a change: with 12.34 stored, setting 12.344 rounds to 12.34
                // and leaves lHasChanged untouched.
                newActualSqm = XSharp.RT.Functions.Round(newActualSqm, 2);
                if (newActualSqm != nActualSqm) {
                    lHasChanged = true;
                    nActualSqm = newActualSqm;
                }
            }
        }

        
        public virtual Double ActualSqmAsDouble {
            get {
                return ActualSqm.Value;
            }
            set {
                var newVal = value;
                // Compares against the rounded ActualSqm, and the ActualSqm setter does the
                // rounding and change tracking; the notification is raised under this property's
                // own name for bindings on the Double view.
                if (ActualSqm != (Float)newVal) {
                    ActualSqm = (Float)newVal;
                    OnPropertyChanged( "ActualSqmAsDouble" );
                }
            }
        }

        public override Float ProgrammedSqm {
            get {
                return nProgrammedSqm;
            }
            set {
                var newProgrammedSqm = value;
                if (newProgrammedSqm != nProgrammedSqm) {
                    // The room level maintains the sum of all the programmed areas.
                    // The level must be up to date with the change in progammed area 
                    // for the room.
                    if(!oRoomLevel.IsEmpty()) {
                        // Only the difference is added, so the level's running sum stays correct
                        // without re-summing every room: going from 10 to 15 adds 5, going from 15
                        // to 12 adds -3.
                        oRoomLevel.SumProgrammedNetArea += (Decimal)(newProgrammedSqm - nProgrammedSqm).Value;
                    }
                    nProgrammedSqm = newProgrammedSqm;
                    OnPropertyChanged("ProgrammedSqm");
                }
            }
        }


        public virtual String ArcitectNumber {
			get {
				return cArcitectNumber;
			}
			set {
                var newArcitectNumber = value;
				// StrEquals decides equality, and only a real change marks the room dirty for
				// Save; the same pattern is used by the other string setters that feed the UPDATE
				// in Save.
				if (!Functions.StrEquals(newArcitectNumber, cArcitectNumber)) {
					lHasChanged = true;
					cArcitectNumber = newArcitectNumber;
				}
			}
		}


        public override String ChangedBy {
            get {
                // The last-change data is not part of the loaded row, so it is fetched from
                // log_room on first read and cached in cChangedBy by GetLastChanged.
                if (cChangedBy.IsEmpty()) {
                    GetLastChanged();
                }
                return cChangedBy;
            }
        }


        public virtual String Description {
            get {
                return cDescription;
            }
            set {
                var newDescription = value;
                if (!Functions.StrEquals(newDescription, cDescription)) {
                    cDescription = newDescription;

                    // FullName is built from the description, so bindings on it are notified as
                    // well.
                    OnPropertyChanged("Description");
                    OnPropertyChanged("FullName");
                }
            }
        }


		public virtual String DrawingName {
			get {
				return cDrawingName;
			}
			set {
                var newDrawingName = value;
				if (!Functions.StrEquals(newDrawingName, cDrawingName)) {
					lHasChanged = true;
					cDrawingName = newDrawingName;
				}
			}
		}


		public virtual String DrawingNumber {
			get {
				return cDrawingNumber;
			}
			set {
                var newDrawingNumber = value;
				if (!Functions.StrEquals(newDrawingNumber, cDrawingNumber)) {
					lHasChanged = true;
					cDrawingNumber = newDrawingNumber;
				}
			}
		}


	    /// <summary>
	    /// Reflects the hasanyequipmentlists column from the last load, and is refreshed whenever
	    /// GetRoomEquipmentData re-queries the room's equipment rows.
	    /// </summary>
	    public virtual Logic HasAnyEquipmentLists {
		    get {
			    return lHasAnyEquipmentList;
		    }
	    }


	    public virtual String FullName {
            get {
                String cRes = cName;

                // The description is appended only when present: name "101" with description
                // "Office" gives "101, Office"; with no description the result is just "101".
                if (!cDescription.IsEmpty()) {
                    cRes += ", " + cDescription;
                }
                return cRes;
            }
        }


        public virtual String Label
        {
            get
            {
                // Combines the function number with FullName, for example "1.2.3 - 101, Office".
                return RoomFunctionNumber + " - " + FullName;
            }
        }


        public override String Name {
            get {
                return cName;
            }
            set {
                var newName = value;
                if (!Functions.StrEquals(cName, newName)) {
                    cName = newName;
                    OnPropertyChanged("Name");
                    // FullName starts with the name, so its bindings are notified too.
                    OnPropertyChanged("FullName");
                }
            }
        }


        public virtual Logic MeasurementsRead {
            // Setting false makes the next GetMeasurement rebuild aCachedMeasurements from
            // Measurements; there is no getter.
            set {
                Logic lVal;

                lVal = value;
                lMeasurementsRead = lVal;
            }
        }


        public override Array Images {
            get {
                SQLQuery q;
                Array aImages;

                Array aParams;
                String cSql;
                DBItemPicture oImage;
                String cDate;

                // The room's own images are always read; std_image marks each row's origin and
                // drives the ordering.
                cSql = "SELECT id, room_id, time, username, last_name ||', '||first_name AS full_name, note, position, FALSE as std_image FROM room_image LEFT JOIN users USING (username) WHERE room_id=?";
                aParams = new Array(this.ID);

                // Rooms whose RFP comes from or derives from a standard room also show that room's
                // images, so a second SELECT is appended and its room_id is added as the second
                // parameter.
                if (RFPType == IRFPType.FROM_STANDARD || RFPType == IRFPType.DERIVED)
                {
                    cSql = cSql + " UNION ALL SELECT id, room_id, time, username, last_name ||', '||first_name AS full_name, note, position, TRUE as std_image FROM standard_room_image LEFT JOIN users USING (username) WHERE room_id=?";
                    aParams.AAdd(this.RFPStandardRoom);
                }

                aImages = new Array();

                // std_image DESC puts the standard room's images before the room's own, then each
                // group is ordered by position and time.
                cSql = cSql + " ORDER BY std_image DESC, position, time";
                q = new SQLQuery(cSql, aParams);

                if (!q.Success)
                {
                    q.Close();
                    // A failed query yields null rather than an empty array, so callers must
                    // handle both.
                    return null;
                }

                while (!q.EOF)
                {
                    // Rows are told apart by room_id: this room's images become editable
                    // RoomPictures, the rest come from the standard room.
                    if (q.FieldGetByName("room_id") == this.ID)
                    {
                        cDate = q.FieldGetDateTimeByName("time").FormatDateTimeString();
                        oImage = new RoomPicture(
                            oProject,
                            q.FieldGetIntByName("id"),
                            cDate,
                            q.FieldGetStringByName("full_name"),
                            q.FieldGetStringByName("note"),
                            q.FieldGetIntByName("position")
                        );
                        oImage.Editable = true;
                    }
                    else
                    {
                        cDate = q.FieldGetDateTimeByName("time").FormatDateTimeString();
                        oImage = new StandardRoomPicture(
                            oProject,
                            q.FieldGetIntByName("id"),
                            cDate,
                            q.FieldGetStringByName("full_name") + " (" + Languages.Language.GetLang("LANG_FROM_STD_ROM") + ")",
                            q.FieldGetStringByName("note"),
                            q.FieldGetIntByName("position")
                        );
                        oImage.Editable = false;
                    }

                    aImages.AAdd(oImage);

                    q.Skip();
                }

                q.Close();
                return aImages;
            }
        }


        public virtual Logic IsMarked {
            get {
                return lMarked;
            }
        }


        public virtual Int32 Level {
            get {
                return nLevel;
            }
        }


        public virtual String LevelsAboveRoomText {
            get {
                String cRes = "";

                // Called only to fill aLevelsAboveRoom; its return value is not used here.
                GetLevelsAboveRoom("");
                // The cached entries are walked from last to first and joined with " / ": entries
                // ("Building", "1 - A") and ("Floor", "2 - B") give "Floor: 2 - B / Building: 1 -
                // A".
                for(var nI=(int)aLevelsAboveRoom.ALen(); nI>=1; nI--) {
                    if(!cRes.IsEmpty()) {
                        cRes += " / ";
                    }
                    cRes += (String)(aLevelsAboveRoom[nI - 1][0]+": "+aLevelsAboveRoom[nI - 1][1]);
                }
                return cRes;
            }
        }


        public virtual Array Measurements {
            get {
                SQLQuery q;
                Array aMeasures;
                Roommeasurement oRoomMeasurement;
                uint nSqmCount;
                uint nI;

                // Calculate the sqm values for the room
                aMeasures = new Array();

                // The programmed sqm entry is always first; when the room has sqm parts, the total
                // is labelled as a total and made read-only because SetSqm derives ProgrammedSqm
                // from the sum of the parts.
                LoadSqms(false);
                nSqmCount = aSqm.ALen();
                if(nSqmCount>0) {
                    oRoomMeasurement = new RoommeasurementProgrammedSqm((Languages.Language.GetLang("LANG_TOTAL_PROG_SQM_LONG") + ":"), this);
                    oRoomMeasurement.Editable = false;
                } else {
                    oRoomMeasurement = new RoommeasurementProgrammedSqm((Languages.Language.GetLang("LANG_PROG_SQM_LONG") + ":"), this);
                }
                aMeasures.AAdd(oRoomMeasurement);

                // One entry per sqm part, in the order LoadSqms read them, followed by the fixed
                // actual area, height and circumference entries.
                for(nI=1; nI<=nSqmCount; nI+=1) {
                    aMeasures.AAdd(new RoommeasurementSqm(aSqm[(int)nI - 1][0], this));
                }

                aMeasures.AAdd(new RoommeasurementActualSqm(this));
                aMeasures.AAdd(new RoommeasurementHeight(this));
                aMeasures.AAdd(new RoommeasurementCircumference(this));

                // Add additional 'other' measurements, so there is no need to join the
                // type and measurement tables if there are no data
                if (oProject.RoomPreferencesManager.RoomMeasurementTypes.ALen() > 0)
                {
                    // The LEFT JOIN returns every measurement type defined for the project, with a
                    // null value where this room has no measurement, so each type gets an entry.
                    String cSql = "SELECT id, value, name FROM room_measurement_type t LEFT JOIN room_measurement m ON (t.id=m.type AND room_id=?) ORDER BY position,name";
                    q = new SQLQuery(cSql, new Array(this.nID));
                   
                    if (q.Success) 
                    {
                        while(!q.EOF) {
                            // A failed query is skipped, and the list then holds only the built-in
                            // entries above.
                            aMeasures.AAdd(new Roommeasurement(q.FieldGetByName("id").FromDBToInt(), q.FieldGetByName("name").FromDBToString(), q.FieldGetByName("value").FromDBToFloat(), this));
                            q.Skip(1);
                        }
                    }
                    q.Close();
                }
                return aMeasures;
            }
        }


        public override DBItemPicture NewImageObject {
            get {
                // A blank picture with id 0 and no date, user, note or position, to be filled in
                // and saved by the caller.
                return new RoomPicture(oProject, 0, "", "", "", 0);
            }
        }


        public virtual DBItemPicture NewImageObjectInFront {
            get {
                DBItemPicture oRet = this.NewImageObject;
                oRet.Position = 1;
                // Every existing image of the room is moved one position back so the new picture
                // can take position 1; this UPDATE runs at once, before the new picture is saved.
                SQLQuery q = new SQLQuery("UPDATE room_image SET position = position + 1 WHERE room_id=?", new Array(ID));
                q.Close();
                return oRet;
            }
        }


        public override Array Occurrences {
            get {
                // Includes sub-article rows, with no extra dynamic fields and no list type filter,
                // so occurrences from every equipment list are returned.
                return this.GetArticleOccurrences(true, null, null);
            }
        }



        public virtual String ProjectName
        {
            get
            {
                return this.cProjectName;
            }
            set
            {
                this.cProjectName = value;
            }
        }


        public virtual String ProjectNo
        {
            get
            {
                return this.cProjectNo;
            }
            set
            {
                this.cProjectNo = value;
            }
        }


		public virtual Int32 RFPStandardRoom {
			get {
				return nRFPStandardRoom;
			}
		}


		public override Int32 RFPType {
			get {
				return nRFPType;
			}
			set {
                var newRFPType = value;
                // Only two transitions are accepted: FROM_STANDARD to DERIVED keeps existing data,
                // and DERIVED to FROM_STANDARD first removes this room's own rfp_data_room rows;
                // any other requested value returns without touching the database or nRFPType.
                if(nRFPType == IRFPType.FROM_STANDARD && newRFPType == IRFPType.DERIVED) {
                    // This will happen
                } else if(nRFPType == IRFPType.DERIVED && newRFPType == IRFPType.FROM_STANDARD) {
                    SQLQuery q = new SQLQuery("DELETE FROM rfp_data_room WHERE room=?", new Array(nID));
                    q.Close();
                } else {
                    return;
                }

                // The type is written as a string parameter; clearing cRFPTypeText makes
                // RFPTypeText return empty until the next Load reads room_rfp_type again.
                SQLQuery q2 = new SQLQuery("UPDATE room SET rfp_type=? WHERE id=?", new Array(XSharp.RT.Functions.AsString(newRFPType), nID));

                q2.Close();
                nRFPType = newRFPType;
                cRFPTypeText = "";
			}
		}

		public virtual String RFPTypeText {
			get {
				return cRFPTypeText;
			}
		}


		public virtual Int32 RoomSurfaceTreatmentStandardRoom {
			get {
				return nRoomSurfaceTreatmentStandardRoom;
			}
		}


		public override Int32 RoomSurfaceTreatmentType {
			get {
				return nRoomSurfaceTreatmentType;
			}
			set {
                var newRoomSurfaceTreatmentType = value;
                // Same transition rules as RFPType: FROM_STANDARD to DERIVED only updates the
                // type, DERIVED to FROM_STANDARD deletes this room's
                // room_surface_treatment_data_room rows first, and every other change is ignored.
                if (nRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.FROM_STANDARD && newRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.DERIVED) {
                    // This will happen
                } else if (nRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.DERIVED && newRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.FROM_STANDARD) {
                    SQLQuery q = new SQLQuery("DELETE FROM room_surface_treatment_data_room WHERE room=?", new Array(nID));
                    q.Close();
                } else {
                    return;
                }

                SQLQuery q2 = new SQLQuery("UPDATE room SET room_surface_treatment_type=? WHERE id=?", new Array(XSharp.RT.Functions.AsString(newRoomSurfaceTreatmentType), nID));
				q2.Close();
				nRoomSurfaceTreatmentType = newRoomSurfaceTreatmentType;
				// Clearing the cached text makes RoomSurfaceTreatmentTypeText fetch it again from
				// the database on next read.
				cRoomSurfaceTreatmentTypeText = "";
			}
		}


		public virtual String RoomSurfaceTreatmentTypeTextShort {
			get {
				// Maps the type to a short translated status: FROM_SUBURFACE shares the unique
				// label, and an unlisted value gives an empty string.
				if (nRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.NOT_CREATED) {
					return Languages.Language.GetLang("LANG_STATUS_NOT_CREATED");
                }
                else if (nRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.UNIQUE || nRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.FROM_SUBURFACE) {
					return Languages.Language.GetLang("LANG_STATUS_UNIQUE");
				}
				else if (nRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.FROM_STANDARD) {
					return Languages.Language.GetLang("LANG_STATUS_FROM_STANDARD");
				}
				else if (nRoomSurfaceTreatmentType == IRoomSurfaceTreatmentType.DERIVED) {
					return Languages.Language.GetLang("LANG_DERIVED");
				}

				return "";
			}
		}


        public virtual String RFPTypeTextShort {
            get {
                if (nRFPType == IRFPType.NOT_CREATED) {
                    return Languages.Language.GetLang("LANG_STATUS_NOT_CREATED");
                } else if (nRFPType == IRFPType.UNIQUE || nRFPType == IRFPType.FROM_CABINET) {
                    return Languages.Language.GetLang("LANG_STATUS_UNIQUE");
                } else if (nRFPType == IRFPType.FROM_STANDARD) {
                    return Languages.Language.GetLang("LANG_STATUS_FROM_STANDARD");
                } else if (nRFPType == IRFPType.DERIVED) {
                    return Languages.Language.GetLang("LANG_DERIVED");
                }

                return "";
            }
        }

		public virtual String RoomSurfaceTreatmentTypeText {
			get {
				SQLQuery roomSurfaceTreatmentReader;
				// The text is cached and fetched only when empty, which happens after a load
				// returned no text or after the RoomSurfaceTreatmentType setter cleared it; a
				// failed query returns empty and leaves the cache empty so the next read tries
				// again.
				if (cRoomSurfaceTreatmentTypeText.IsEmpty()) {
					roomSurfaceTreatmentReader = new SQLQuery("select room_surface_treatment_type(?)", new Array(XSharp.RT.Functions.AsString(nID)));
					if (!roomSurfaceTreatmentReader.Success) {
						roomSurfaceTreatmentReader.Close();
						return "";
					}
					cRoomSurfaceTreatmentTypeText = (String)roomSurfaceTreatmentReader.FieldGet(1);
					roomSurfaceTreatmentReader.Close();
				}

				return cRoomSurfaceTreatmentTypeText;
			}
		}


        public virtual Array Sqm {
            get {
                return null;
            }
            set {
                uint nCount;
                uint nI;
                
                nCount = value.ALen();
                for(nI=1; nI<=nCount; nI+=1) {
                }
            }
        }


		public virtual Float TreatmentCircumference {
			get {
				return nTreatmentCircumference;
			}
			set {
                var newVal = value;
				// Float comparison decides the change, with no rounding as in ActualSqm; only a
				// real change marks the room for Save.
				if (newVal != nTreatmentCircumference) {
					lHasChanged = true;
					nTreatmentCircumference = newVal;
				}
			}
		}


		public virtual Float TreatmentHeight {
			get {
				return nTreatmentHeight;
			}
			set {
                var newVal = value;
				if (newVal != nTreatmentHeight) {
					lHasChanged = true;
					nTreatmentHeight = newVal;
				}
			}
		}


		public virtual String UserRoomNumber {
			get {
				return cUserRoomNumber;
			}
			set {
                var newUserRoomNo = value;
				if (!Functions.StrEquals(newUserRoomNo, cUserRoomNumber)) {
					lHasChanged = true;
					cUserRoomNumber = newUserRoomNo;
				}
			}
		}


        public static Room Create(RoomLevel oRoomLevel) {
            SQLQuery rRes;
            Int32 nNewId;

            // The id is taken from the sequence first so the same value can be used for the insert
            // and the new object.
            rRes = new SQLQuery("SELECT nextval(?)", new Array("room_id_seq"));
            if (!rRes.Success) {
                rRes.Close();
                return null;
            }

            nNewId = (Int32)rRes.FieldGet(1);
            rRes.Close();

            // The row starts with only id and level; every other column keeps its database default
            // until edited and saved.
            rRes = new SQLQuery("INSERT INTO room (id, level) VALUES (?, ?)", new Array(nNewId, oRoomLevel.ID));
            if (!rRes.Success) {
                rRes.Close();
                return null;
            }

            rRes.Close();

            // This constructor runs Load(null), so the new object is filled from the row just
            // inserted; the room level is attached afterwards because Load does not set it.
            Room oNew = new Room(nNewId, oRoomLevel.Project);
            oNew.RoomLevel = oRoomLevel;
            return oNew;
        }


        public override Array GetArticleOccurrences(Logic lIncludeSubArticles, FieldQueryParts oQueryParts, EquipmentListType oListType) {
            SQLQuery q;
            RoomArticleOccurrence oRoomOccurrence;
            Article oArticle;
            Int32 nArticleId;
            OfferedArticle oOA;
            String cModelNo;
            String cName;
            Array aRet;
            String cResult;
            String cLabel;
            HashMap mapAlreadyRead;
            Array aParams;
            int nI;
            int nCountResCols;
            var cSqlQuery = "";

            cSqlQuery = @"
SELECT 
    a.*, n.name as nkkn_name, n.description as nkkn_description, 
    tendergroup_name(a.tender_id) as tender_level_name, 
    (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, 
    (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count 
    , ps.id as ps_id, ps.*, oa.article_no as offered_article_no, oa.article_name as offered_article_name, oa.alternative_no, oa.oa_status, 
	sub_parent.article_func_no as sub_parent_article_func_no, 
	to_char(a.price, '9G999G999G999') as price_char, 
	part_of_a.article_func_no as part_of_no, 
	swapped_article.article_func_no as swapped_article_func_no, 
    ret.type as equipment_type_code,
    occ.category_id AS equipment_list_category_id, 
    occ.article_sub_category_id as article_sub_category_id, 
    occ.classification_number as occ_classification_number";

            // The tender lock column and the matching join below are added only for users whose
            // tender rights level compares below LOCKED, and the two checks must stay in step or
            // the column refers to a missing table.
            if (oProject.User.TenderRights < IUserRightLevel.LOCKED) {
                cSqlQuery = cSqlQuery + ", tender.locked as tender_lock";
            }

            // Callers can add extra columns through oQueryParts; their aliases are read back per
            // row further down.
            if (!oQueryParts.IsEmpty())
            {
                cSqlQuery = cSqlQuery + oQueryParts.Select;
            }

            aParams = new Array();
            cResult = "";
            
            // With a list type the database function filters to that list and takes four
            // parameters, otherwise three; these parameters come first in aParams because their
            // placeholders precede the ones in the join part.
            if(oListType != null)
            {
                cResult = "purchase_occurrence(?, ?, ?, ?)";
                aParams = aParams.ArrayMerge(new Array("room", nID, oListType.Id, oProject.Number));
            }

            else
            {
                cResult = "purchase_occurrence(?, ?, ?)";
                aParams = aParams.ArrayMerge(new Array("room", nID, oProject.Number));
            }


            
            cSqlQuery = cSqlQuery + " FROM " + cResult + @" ps 
                    LEFT JOIN article a USING (article_id) 
                    LEFT JOIN room_equipment_type ret ON (ps.room_id=ret.room_id AND ps.equipment_list_type_id=ret.equipment_list_type_id) 
                    LEFT JOIN occurrence occ ON (occ.occurrence_id = ps.id) 
                    LEFT JOIN nkkn_group n ON a.nkkn_group=n.code 
                    LEFT JOIN article_tender_structure t ON a.tender_id=t.level_id 
                    LEFT JOIN offered_article_limited oa ON (ps.offered_article_id = oa.offered_article_id) 
                    LEFT JOIN article sub_parent ON (ps.sub_article_parent_id = sub_parent.article_id) 
                    LEFT JOIN offered_article_limited part_of_oa ON (oa.part_of=part_of_oa.offered_article_id) 
                    LEFT JOIN article part_of_a ON (part_of_oa.article_id= part_of_a.article_id) 
                    LEFT JOIN article swapped_article ON (ps.original_article_id = swapped_article.article_id) 
                ";

            if(oProject.User.TenderRights < IUserRightLevel.LOCKED) {
                cSqlQuery = cSqlQuery + "LEFT JOIN tender ON ps.tender_id=tender.tender_id ";
            }

            if (!oQueryParts.IsEmpty()) {
                cSqlQuery = cSqlQuery + oQueryParts.Join;
                // Join parameters are appended after the function parameters to match the order of
                // placeholders in the final SQL text.
                aParams = aParams.ArrayMerge(oQueryParts.JoinParams);
            }
            // The ORDER BY gives a first ordering; the final order comes from the OrderString sort
            // after all rows are read.
            cSqlQuery = cSqlQuery + " ORDER BY COALESCE(part_of_a.article_func_no || COALESCE(a.article_func_no, oa.article_no, '/'), a.article_func_no || '.' || oa.alternative_no, sub_parent.article_func_no||ps.quantity_id|| a.article_func_no, a.article_func_no||ps.quantity_id), ps.planned_priority";
            
            q = new SQLQuery(cSqlQuery, aParams);
            if (!q.Success) {
                q.Close();
                return new Array();
            }

            aRet = new Array();
            mapAlreadyRead = new HashMap();
            while (!q.EOF) {
                oArticle = null;
                // Sub-article rows are dropped when the caller asked to exclude them.
                if (q.FieldGetByName("table_name").AsString() == "article_sub_article" && !lIncludeSubArticles) {
                    q.Skip();
                    continue;
                }

                // Rows with no article id keep oArticle null; others share one Article per id
                // through mapAlreadyRead, so several occurrences of the same article reuse a
                // single object built from the first row.
                if (q.FieldGetByName("article_id") != Usual._NIL) {
                    nArticleId = q.FieldGetByName("article_id").FromDBToInt();
                    if(mapAlreadyRead.ContainsKey(nArticleId)) {
                        oArticle = (Article)mapAlreadyRead.Get(nArticleId);
                    } else {
                        oArticle = new Article(nArticleId, oProject, q, true);
                        mapAlreadyRead.Put(nArticleId, oArticle);
                    }
                }

                if (oListType != null) {
                    oRoomOccurrence = new RoomArticleOccurrence(oArticle, this, oListType, oProject);
                } else {
                    // Without a requested list type, each row's own equipment_list_type_id is
                    // resolved through the project's preferences.
                    oRoomOccurrence = new RoomArticleOccurrence(oArticle, this, oProject.RoomPreferencesManager.EquipmentListTypeByID(q.FieldGetIntByName("equipment_list_type_id")), oProject);
                }
                oRoomOccurrence.Load(q);

                if (q.FieldGetByName("offered_article_id") != Usual._NIL) {
                    cModelNo = q.FieldGetByName("offered_article_no").FromDBToString();
                    cName = q.FieldGetByName("offered_article_name").FromDBToString();
                    cLabel = Languages.Language.GetLang("LANG_ARTICLE_IN_AGREEMENT");
                    // The status gets a label naming the agreement article: with model "X1" and
                    // name "Chair" it reads "...: X1 - Chair"; with only one of them the dash is
                    // left out, and with neither only the label is added.
                    if(!cModelNo.IsEmpty() || !cName.IsEmpty()) {
                        cLabel += ": "+cModelNo+(cModelNo.IsEmpty() || cName.IsEmpty() ? "" : " - ")+cName;
                    }

                    oRoomOccurrence.Status = oRoomOccurrence.Status.AppendTextWithComma(cLabel);

                    // The offered article is built straight from the joined columns, so no extra
                    // query per row is needed.
                    oOA = new OfferedArticle(q.FieldGetByName("offered_article_id").FromDBToInt(), oProject, null, oArticle);
                    oOA.ModelNo = q.FieldGetByName("offered_article_no").FromDBToString();
                    oOA.Name = q.FieldGetByName("offered_article_name").FromDBToString();
                    oOA.AlternativeToNo = q.FieldGetByName("alternative_no").FromDBToString();
                    oOA.PartOfArticleNumber = q.FieldGetByName("part_of_no").FromDBToString();
                    oOA.Status = q.FieldGetByName("oa_status").FromDBToString();
                    oOA.Agreement = new Agreement(q.FieldGetByName("agreement_id"), 0, q.FieldGetByName("tender_id"), "", "", oProject);
                    oRoomOccurrence.OfferedArticle = oOA;
                }

                if (!oQueryParts.IsEmpty()) {
                    // Each extra column from oQueryParts is stored on the occurrence through the
                    // field cache at the same index as its alias.
                    for(var nI2=1; nI2<=oQueryParts.SelectAs.ALen();  nI2+=1) {
                        oRoomOccurrence.AddDynData((FieldCache)Usual.ToObject(oQueryParts.FieldCaches[nI2 - 1]), q.FieldGetByName((String)oQueryParts.SelectAs[nI2 - 1]));
                    }
                }

                // Skip moved occurrences that don't exist in the quantity table
                if (q.FieldGetByName("quantity_id") == Usual._NIL && oRoomOccurrence.StatusIndex == 2)
                {
                    q.Skip();
                    continue;
                }

                // Show only occurrence that has a quantity
                if (oRoomOccurrence.StatusIndex == 4 && oRoomOccurrence.Quantity == 0)
                {
                    q.Skip();
                    continue;
                }

                aRet.AAdd(oRoomOccurrence);
                q.Skip();
            }

            nCountResCols = (int)aRet.ALen();
            // Each occurrence's sort key is computed against the whole result set, after which the
            // list is sorted ascending by that key.
            for (nI = 1; nI <= nCountResCols; nI += 1) {
                var occ = (RoomArticleOccurrence)aRet[nI - 1];
                occ.OrderString = occ.GetSubOrderString("", aRet);
            }

            aRet = aRet.ASort(null, null, (x, y) => x.OrderString.CompareTo(y.OrderString) < 0);

            q.Close();
            return aRet;
		}


        public virtual Logic _DoLoad(SQLQuery oQuery)
        {
            // Without a row there is nothing to read, so the load reports failure and leaves every
            // field as it was.
            if (oQuery.IsEmpty())
            {
                Library_XSharp.Functions.DebugOutput("ERROR - empty query");
                return false;
            }

            cName = oQuery.FieldGetByName("name").FromDBToString();
            cCreatedBy = oQuery.FieldGetByName("created_by").FromDBToString();
            cCreated = oQuery.FieldGetDateTimeByName("created").FormatDateTimeString();

            cRoomFunctionNumber = oQuery.FieldGetByName("room_func_no").FromDBToString();
            nLevel = oQuery.FieldGetByName("level").FromDBToInt();
            nRFPType = oQuery.FieldGetByName("rfp_type").FromDBToInt();
            nRFPStandardRoom = oQuery.FieldGetByName("rfp_standard_room").FromDBToInt();
            cDrawingNumber = oQuery.FieldGetByName("drawing_no").FromDBToString();
            cDrawingName = oQuery.FieldGetByName("drawing_name").FromDBToString();
            cArcitectNumber = oQuery.FieldGetByName("arcitect_no").FromDBToString();
            cUserRoomNumber = oQuery.FieldGetByName("user_room_no").FromDBToString();
            nProgrammedSqm = oQuery.FieldGetByName("programmed_sqm").FromDBToFloat();
            nGrossNetFactor = oQuery.FieldGetByName("gross_net_factor").FromDBToFloat();
            nActualSqm = oQuery.FieldGetByName("actual_sqm").FromDBToFloat();
            nTreatmentCircumference = oQuery.FieldGetByName("treatment_circumference").FromDBToFloat();
            nTreatmentHeight = oQuery.FieldGetByName("treatment_height").FromDBToFloat();
            // The deleted column is read into lMarked, the soft "marked" state, while lDeleted
            // below is reset because the row still exists.
            lMarked = oQuery.FieldGetByName("deleted").FromDBToLogic();

            cRFPCreated = oQuery.FieldGetDateTimeByName("rfp_created").FormatDateTimeString();
            cRFPCreatedBy = oQuery.FieldGetByName("rfp_created_by").FromDBToString();

            cEquipmentCreated = oQuery.FieldGetDateTimeByName("equipment_created").FormatDateTimeString();
            cEquipmentCreatedBy = oQuery.FieldGetByName("equipment_created_by").FromDBToString();

            cDescription = oQuery.FieldGetByName("description").FromDBToString();
            cNote = oQuery.FieldGetByName("room_note").FromDBToString();
            lHasAnyEquipmentList= oQuery.FieldGetByName("hasanyequipmentlists").FromDBToLogic();
            nRoomSurfaceTreatmentType = oQuery.FieldGetByName("room_surface_treatment_type").FromDBToInt();
            cRoomSurfaceTreatmentCreated = oQuery.FieldGetDateTimeByName("room_surface_treatment_created").FormatDateTimeString();
            cRoomSurfaceTreatmentCreatedBy = oQuery.FieldGetByName("room_surface_treatment_created_by").FromDBToString();
            nRoomSurfaceTreatmentStandardRoom = oQuery.FieldGetByName("room_surface_treatment_standard_room").FromDBToInt();
            cRoomSurfaceTreatmentTypeText = oQuery.FieldGetByName("room_surface_treatment_type_text").FromDBToString();
            // Column named after the room_rfp_type function, since the SELECT gives it no alias.
            cRFPTypeText = oQuery.FieldGetByName("room_rfp_type").FromDBToString();

            lDeleted = false;

            return true;
        }


        public sealed override void LoadZoneInfo() {
            SQLQuery q;

            // The flag is set before querying, so zones are read once per instance; a failed query
            // leaves the flag set and aZones unchanged.
            if(!lZonesLoaded) {
                lZonesLoaded = true;

                // Own zones are editable; zones of the linked standard room are added as
                // non-editable when rfp_type is '2' or '3', each row stored as zone type, zone and
                // editable flag.
                q = new SQLQuery(" SELECT zone, zone_type,TRUE as editable FROM zone_room_map WHERE room=? "+
                    "UNION ALL " +
                    "SELECT zone,zone_type,FALSE as editable FROM zone_std_room_map m, room r WHERE r.id=? AND m.room=r.rfp_standard_room AND (r.rfp_type='2' OR r.rfp_type='3')", 
                    new Array(nID, nID)
                );

                if(!q.Success) {
                    q.Close();
                    return;
                }

                aZones = new Array();
                while(!q.EOF) {
                    aZones.AAdd(new Array(q.FieldGetByName("zone_type").FromDBToString(), q.FieldGetByName("zone").FromDBToString(), q.FieldGetByName("editable").FromDBToLogic()));
                    q.Skip();
                }
                q.Close();
            }
        }


        public virtual void CreateCopiedRFP(Usual nStdRoomId) {
            SQLQuery q;

            // Runs the database function for this room and the given standard room, then
            // Load(null) refreshes every field and empties the equipment cache; the other Create
            // methods below follow the same pattern with different functions.
            q = new SQLQuery("SELECT create_copied_rfp(?, ?)", new Array(nID.AsString(), nStdRoomId));
            q.Close();
            Load(null);
        }


        public virtual void CreateCopiedRoomSurfaceTreatment(Usual nStdRoomId) {
            SQLQuery q = new SQLQuery("SELECT create_copied_room_surface_treatment(?, ?)", new Array(nID.AsString(), nStdRoomId));
            q.Close();
            Load(null);
        }


        public virtual void CreateDerivedEquipment(Usual nStdRoomId, EquipmentListType oListType) {
            SQLQuery q;

            q = new SQLQuery("SELECT create_dependent_equipment(?, ?, ?)", new Array(nID.AsString(), nStdRoomId, oListType.Id));
            q.Close();
            Load(null);
        }


        public virtual void CreateDerivedRFP(Usual nStdRoomId) {
            SQLQuery q;

            q = new SQLQuery("SELECT create_dependent_rfp(?, ?)", new Array(nID.AsString(), nStdRoomId));
            q.Close();
            Load(null);
        }


        public virtual void CreateDerivedRoomSurfaceTreatment(Usual nStdRoomId) {
            SQLQuery q;

            q = new SQLQuery("SELECT create_dependent_room_surface_treatment(?, ?)", new Array(nID.AsString(), nStdRoomId));
            q.Close();
            Load(null);
        }


        public override ArticleOccurrence CreateOccurrence(DBItem oItem, DBItem oOccursIn, EquipmentListType oListType) {
            RoomArticleOccurrence oRoomOccurrence;
            String cOwner;

            // The occurrence is only built here, flagged new and editable with the project's
            // default priority; nothing is written to the database.
            oRoomOccurrence = new RoomArticleOccurrence(oItem, oOccursIn, oListType, oProject);
            oRoomOccurrence.IsNew = true;
            oRoomOccurrence.Editable = true;
            oRoomOccurrence.Priority = oProject.GetDefaultPriority();

            // Set owner if needed
            cOwner = oProject.AppData.GetPreferenceValue("default-owner");
            if (!cOwner.IsEmpty()) {
                oRoomOccurrence.Owner = cOwner;
            }

            return oRoomOccurrence;
        }


        public virtual void CreateStandardEquipment(Int32 nStdRoomId, EquipmentListType oListType) {
            SQLQuery q;

            q = new SQLQuery("SELECT create_inherited_equipment(?, ?, ?)", new Array(nID.AsString(), nStdRoomId, oListType.Id));
            q.Close();
            Load(null);
        }


        public virtual void CreateStandardRFP(Int32 nStdRoomId) {
            SQLQuery q;

            q = new SQLQuery("SELECT create_inherited_rfp(?, ?)", new Array(nID.AsString(), nStdRoomId));
            q.Close();
            Load(null);
        }


        public virtual void CreateStandardRoomSurfaceTreatment(Int32 nStdRoomId) {
            SQLQuery q;

            q = new SQLQuery("SELECT create_inherited_room_surface_treatment(?, ?)", new Array(nID.AsString(), nStdRoomId));
            q.Close();
            Load(null);
        }


		public virtual Logic CreateUniqueEquipment(EquipmentListType oListType) {
			SQLQuery reader;

            reader = new SQLQuery("SELECT create_unique_equipment(?, ?)", new Array(nID, oListType.Id));
			// On success Load(null) refreshes the room and clears the equipment cache; on failure
			// the cache is cleared directly, so both paths re-read equipment data on the next
			// lookup.
			if (reader.Success) {
				Load(null);
				reader.Close();
				return true;
			}

			reader.Close();

            ClearEquipmentCache();

			return false;
		}


        [ClipperCallingConvention(new string[] { })]
        public virtual void CreateUniqueRFP(params Usual[] p) {
            SQLQuery q;

            q = new SQLQuery("SELECT create_unique_rfp(?)", new Array(nID));
            q.Close();
            Load(null);
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void CreateUniqueRoomSurfaceTreatment(params Usual[] p) {
            SQLQuery q = new SQLQuery("SELECT create_unique_room_surface_treatment(?)", new Array(nID.AsString()));
            q.Close();
            Load(null);
        }


        public override void Delete() {
            // When the user's equipment rights level compares above ADMIN and the room has
            // equipment lists, the user is told why, and nothing is deleted.
            if (oProject.User.EquipmentRights > IUserRightLevel.ADMIN && this.HasAnyEquipmentLists) {
                Functions.InformationBox(Languages.Language.GetLang("LANG_ERROR"),
                    Languages.Language.GetLang("LANG_DELETE_ROOM")+": "+RoomFunctionNumber+
                    "\r\n\r\n"+
                    Languages.Language.GetLang("LANG_CANT_MARK_ROOM_EQUIPMENT_LIST"),
                    oProject.ShellWindow
                );
                return;
            }

			// RFP, each equipment list with a type above zero, and the surface treatment are
			// removed in that order; any step that returns false stops the delete before the room
			// row is touched.
			if (nRFPType > 0) {
				if (!DeleteRFP()) {
					return;
				}
			}

            IList<EquipmentListType> oEquipmentCollection = oProject.RoomPreferencesManager.EquipmentListTypes;
			foreach(var equipmentList in oEquipmentCollection) { 
				if (EquipmentTypeFor(equipmentList) > 0) {
					if (!DeleteEquipment(equipmentList)) {
						return;
					}
				}
			}

			if (nRoomSurfaceTreatmentType > 0) {
				if (!DeleteRoomSurfaceTreatment()) {
					return;
				}
			}

            // lDeleted is set only when the row delete succeeds.
            SQLQuery x = new SQLQuery("DELETE FROM room WHERE id=?", new Array(nID));
            if (x.Success) {
                lDeleted = true;
            }

            x.Close();
        }


        public virtual Logic DeleteEquipment(EquipmentListType oListType) {
            SQLQuery x;

            // Rights are checked before any change; a level above ADMIN shows an error and returns
            // false.
            if(oProject.User.EquipmentRights > IUserRightLevel.ADMIN) {
                new VO.ErrorBox(Usual._NIL, Languages.Language.GetLang("LANG_NO_EQUIPMENT_RIGHTS_ADMIN")).Show();
                return false;
            }

            x = new SQLQuery("SELECT delete_equipment(?, ?)", new Array(ID, oListType.Id));
            Logic lRes = x.Success;
            x.Close();
            // The room is reloaded whether or not the function succeeded, and the result of the
            // function is returned.
            Load(null);
            return lRes;
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual Logic DeleteImages(params Usual[] p) {
            SQLQuery x;

            // Only this room's own image rows are deleted; images shown from a standard room are
            // not touched.
            x = new SQLQuery("DELETE FROM room_image WHERE room_id = ?", new Array(ID));
            Logic lRes = x.Success;
            x.Close();
            return lRes;
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual Logic DeleteRFP(params Usual[] p) {
            SQLQuery x;

            // Same rights gate and reload pattern as DeleteEquipment, checked against room rights.
            if(oProject.User.RoomRights > IUserRightLevel.ADMIN) {
                new VO.ErrorBox(Usual._NIL, Languages.Language.GetLang("LANG_NO_RFP_RIGHTS_ADMIN")).Show();
                return false;
            }

            x = new SQLQuery("SELECT delete_rfp(?)", new Array(ID));
            Logic lRes = x.Success;
            x.Close();
            Load(null);
            return lRes;
        }


		[ClipperCallingConvention(new string[] { })]
		public virtual Logic DeleteRoomSurfaceTreatment(params Usual[] p) {
            SQLQuery x;

            // Same rights gate and reload pattern, checked against room surface treatment rights.
            if(oProject.User.RoomSurfaceTreatmentRights > IUserRightLevel.ADMIN) {
                new VO.ErrorBox(Usual._NIL, Languages.Language.GetLang("LANG_NO_RST_RIGHTS_ADMIN")).Show();
                return false;
            }

            x = new SQLQuery("SELECT delete_room_surface_treatment(?)", new Array(ID));
			Logic lRes = x.Success;
			x.Close();
			Load(null);
			return lRes;
		}


        [ClipperCallingConvention(new string[] { })]
        private void GetRoomEquipmentData(params Usual[] p) {
            // An empty type cache means the data has not been read since the last clear; every
            // project list type is first given defaults of 0 and empty text so lookups for lists
            // this room lacks find a key.
            if (_cacheStandardRoom.Count == 0) {
                SQLQuery roomEquipmentTypeReader;
                Array sqldata = new Array(ID);
                
                foreach(EquipmentListType list in oProject.RoomPreferencesManager.EquipmentListTypes) {
                    _cacheStandardRoom[list] = 0;
                    _cacheType[list] = 0;
                    _cacheTypeText[list] = String.Empty;
                }

                roomEquipmentTypeReader = new SQLQuery("SELECT *, room_equipment_type(room_id, equipment_list_type_id) as type_text FROM room_equipment_type WHERE room_id = ?", sqldata, false);
                if (roomEquipmentTypeReader.Success) {
                    // The room's equipment flag is refreshed from the row count while the cache is
                    // filled.
                    lHasAnyEquipmentList = roomEquipmentTypeReader.RowCount > 0;

                    while (!roomEquipmentTypeReader.EOF) {
                        EquipmentListType oListType = oProject.RoomPreferencesManager.EquipmentListTypeByID(roomEquipmentTypeReader.FieldGetIntByName("equipment_list_type_id"));
                        // Rows whose list type is not known to the project's preferences are
                        // skipped.
                        if (!oListType.IsEmpty()) {
                            _cacheStandardRoom[oListType] = roomEquipmentTypeReader.FieldGetIntByName("standard_room_id");
                            _cacheType[oListType] = roomEquipmentTypeReader.FieldGetIntByName("type");
                            _cacheTypeText[oListType] = roomEquipmentTypeReader.FieldGetStringByName("type_text");
                        }

                        roomEquipmentTypeReader.Skip();
                    }
                }

                roomEquipmentTypeReader.Close();
            }
        }


		public virtual Int32 EquipmentStandardRoomFor(EquipmentListType oListType) {
            GetRoomEquipmentData();
            // The dictionary indexer is used directly, so a list type that is neither among the
            // project's types nor in this room's rows raises KeyNotFoundException.
            return _cacheStandardRoom[oListType];
		}


		public override Int32 EquipmentTypeFor(EquipmentListType oListType) {
			// Returns -1 for an empty or unknown list type, 0 for a known list with no equipment
			// row, and the stored type otherwise; HasEquipmentList treats any value above zero as
			// present.
			if (oListType.IsEmpty()) return -1;

            GetRoomEquipmentData();
            if (!_cacheType.ContainsKey(oListType))
            {
                return -1;
            }

            return _cacheType[oListType];
		}


        public override string EquipmentTypeTextFor(EquipmentListType oListType) {
			if(oListType.IsEmpty()) return "";

            GetRoomEquipmentData();
            // The key check uses _cacheType because all three dictionaries are filled with the
            // same keys.
            if (!_cacheType.ContainsKey(oListType))
            {
                return "";
            }

            return _cacheTypeText[oListType];
		}


        [ClipperCallingConvention(new string[] { })]
        private void ClearEquipmentCache(params Usual[] p) {
             // New dictionaries replace the old ones, so the next equipment lookup re-queries
             // room_equipment_type.
             _cacheTypeText = new Dictionary<EquipmentListType, string>();
             _cacheStandardRoom = new Dictionary<EquipmentListType, int>();
             _cacheType = new Dictionary<EquipmentListType, int>();
        }


        [ClipperCallingConvention(new string[] { })]
        public override Array GetFiles(params Usual[] p) {
            SQLQuery q;
            Array aRes;
            Array aParams;
            FileRecord oFile;
            FileServiceManager oFSM;
            String cQuery = "";

            oFSM = oProject.FileServiceManager;
            
            aRes = new Array();
            aParams = new Array(nID);
            cQuery = "SELECT * FROM room_file JOIN room_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE room_id = ? ";

            // As with images, rooms whose RFP is FROM_STANDARD or DERIVED also list the standard
            // room's files, and the standard room id is added as the second parameter.
            if (this.RFPType == IRFPType.FROM_STANDARD || RFPType == IRFPType.DERIVED)
            {
                cQuery = cQuery + " UNION ALL SELECT * FROM standard_room_file JOIN standard_room_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE room_id = ? ";
                aParams.AAdd(RFPStandardRoom);
            }

            cQuery = cQuery + " ORDER BY document_name ";
            q = new SQLQuery(cQuery, aParams);
            if (!q.Success) {
                q.Close();
                // A failed query returns null rather than an empty array.
                return null;
            }

            while (!q.EOF) {
                // Rows with this room's id are its own files; the rest come from the standard room
                // and are marked read-only with overlay icon 2.
                if (q.FieldGetByName("room_id") == nID) {
                    oFile = new RoomFile(q.FieldGetByName("fileid"), this, oProject);
                } else {
                    oFile = new StandardRoomFile((Int32)q.FieldGetByName("fileid"), this, oProject);
                    oFile.ReadOnly = true;
                    oFile.OverlayIconIndex = 2;
                }
                oFile.Load(q);
                oFile.FileServiceManager = oFSM;

                aRes.AAdd(oFile);

                q.Skip();
            }

            q.Close();
            return aRes;
        }


		/// <summary>
		/// Get system when the room was last changed.
		/// </summary>
        [ClipperCallingConvention(new string[] { })]
        public override void GetLastChanged(params Usual[] p) {
            SQLQuery q;

            // The newest log_room entry for this room supplies the change time and user.
            q = new SQLQuery("SELECT username, time FROM log_room WHERE time=(SELECT MAX(time) FROM log_room WHERE room=?) AND room=?", new Array(nID, nID));
            if (!q.Success) {
                q.Close();
                return;
            }

            if (!q.EOF) {
                cChanged = q.FieldGetDateTimeByName("time").FormatDateTimeString();
                cChangedBy = q.FieldGetByName("username").FromDBToString();
            } else {
                // With no log entry the creation data stands in, so ChangedBy is never left empty
                // after a successful query.
                cChanged = cCreated;
                cChangedBy = cCreatedBy;
            }

            q.Close();
        }


		/// <summary>
		/// Get system when the room equipment list was last changed.
		/// </summary>
		public override void GetLastChangedEquipment(EquipmentListType oListType) {
			// Creation data comes from the room_equipment_type row; modification data is the
			// newest quantity version for this room and list, and COALESCE falls back to the
			// creation values when there is none.
			SQLQuery q = new SQLQuery("SELECT created, COALESCE(modified, created) as modified, created_by, COALESCE(modified_by, created_by) as modified_by FROM (SELECT created, created_by, (select version_start FROM article_room_quantity_version where room_id=? AND equipment_list_type_id=? ORDER BY version_start DESC LIMIT 1) as modified, (select username FROM article_room_quantity_version where room_id=? AND equipment_list_type_id=? ORDER BY version_start DESC LIMIT 1) as modified_by FROM room_equipment_type where room_id=? and equipment_list_type_id=?) as foo", new Array(nID, oListType.Id, nID, oListType.Id, nID, oListType.Id));
			
			if (!q.Success) {
				q.Close();
				return;
			}

			// With no equipment row for the list, the previous equipment fields are kept.
			if (q.RowCount != 0) {
				this.cEquipmentCreated = q.FieldGetDateTimeByName("created").FormatDateTimeString();
				this.cEquipmentCreatedBy = q.FieldGetByName("created_by").FromDBToString();
				this.cEquipmentChanged = q.FieldGetDateTimeByName("modified").FormatDateTimeString();
				this.cEquipmentChangedBy = q.FieldGetByName("modified_by").FromDBToString();
			}

			q.Close();
		}


		/// <summary>
		/// Get system when the room RFP was last changed.
		/// </summary>
		[ClipperCallingConvention(new string[] { })]
		public override void GetLastChangedRFP(params Usual[] p) {
			SQLQuery q;

			// The same room log function is called twice, once for the rows and once for the
			// newest time.
			q = new SQLQuery("SELECT username, time FROM get_rfp_room_log(?) WHERE time=(SELECT MAX(time) FROM get_rfp_room_log(?))", new Array(ID.AsString(), ID.AsString()));
			if (!q.Success) {
				q.Close();
				return;
			}

			if (!q.EOF) {
				cRFPChanged = q.FieldGetDateTimeByName("time").FormatDateTimeString();
				cRFPChangedBy = q.FieldGetByName("username").FromDBToString();
			} else {
				// With no RFP log entries the RFP creation data stands in for the change data.
				cRFPChanged = cRFPCreated;
				cRFPChangedBy = cRFPCreatedBy;
			}

			q.Close();
		}


		/// <summary>
		/// Get system when the room surface treatment was last changed.
		/// </summary>
		[ClipperCallingConvention(new string[] { })]
		public override void GetLastChangedRoomSurfaceTreatment(params Usual[] p) {
			SQLQuery q;

			q = new SQLQuery("SELECT username, time FROM get_room_surface_treatment_room_log(?) WHERE time=(SELECT MAX(time) FROM get_room_surface_treatment_room_log(?))", new Array(ID.AsString(), ID.AsString()));
			if (!q.Success) {
				q.Close();
				return;
			}

			// Checked by row count rather than EOF, with the same effect on a freshly opened
			// query.
			if (q.RowCount > 0) {
				cRoomSurfaceTreatmentChanged = q.FieldGetDateTimeByName("time").FormatDateTimeString();
				cRoomSurfaceTreatmentChangedBy = q.FieldGetByName("username").FromDBToString();
			} else {
				cRoomSurfaceTreatmentChanged = cRoomSurfaceTreatmentCreated;
				cRoomSurfaceTreatmentChangedBy = cRoomSurfaceTreatmentCreatedBy;
			}

			q.Close();
		}


		/// <summary>
		/// Get the levels above the room and return the value of the level named cType.
		/// </summary>
		[ClipperCallingConvention(new string[] { "cType" })]
        public virtual String GetLevelsAboveRoom(params Usual[] p) {
            SQLQuery q;
            Usual cType = (p != null && p.Length >= 1) ? p[0] : Usual._NIL;

            // The structure levels are read once and cached; each row pairs the level name with
            // its number and name.
            if (aLevelsAboveRoom.Empty()) {
                String cSql = "SELECT a.name as name, b.no as no, b.name as value FROM room_function_structure_name a, room_function_structure b WHERE a.project_id = b.project_id AND room_level_depth(b.id) = a.no AND levels_above_room(?, b.id)";
                q = new SQLQuery(cSql, new Array(nID));

                if (!q.Success) {
                    q.Close();
                    return "";
                }

                aLevelsAboveRoom = new Array();
                while (!q.EOF) {
                    aLevelsAboveRoom.AAdd(new Array(q.FieldGetByName("name").FromDBToString(), q.FieldGetByName("no").FromDBToString() + " - " + q.FieldGetByName("value").FromDBToString()));
                    q.Skip();
                }

                q.Close();
            }

            // The lookup uses inexact equality on the level name, and the first match's "no -
            // name" text is returned; no match returns an empty string.
            int n = (int)aLevelsAboveRoom.AScanExact(x => Usual.__InexactEquals(x[0], cType));
            if (n > 0) {
                return (String)aLevelsAboveRoom[n - 1][1];
            }
            return "";
        }


		/// <summary>
		/// Get the measurement of the room.
		/// </summary>
		public virtual Roommeasurement GetMeasurement(Int32 nTypeId) {
			// Measurements is built once and kept, so values edited through the returned objects
			// persist across calls until MeasurementsRead is reset.
			if (!lMeasurementsRead) {
				lMeasurementsRead = true;
				aCachedMeasurements = Measurements;
			}

			Roommeasurement oRet;
			uint nList;
			uint nI;
			
			nList = aCachedMeasurements.ALen();
			// Linear search by type id; null when no measurement carries that id.
			for(nI=1; nI<=nList; nI+=1) {
                oRet = (Roommeasurement)aCachedMeasurements[(int)nI - 1];
				if(oRet.ID == nTypeId) {
					return oRet;
				}
			}
			return null;
		}


		/// <summary>
		/// Get the room measurement value
		/// </summary>
		public virtual Float GetMeasurementValue(Int32 nTypeId) {
			var oMeasurement = GetMeasurement(nTypeId);

			// A missing measurement reads as 0, so callers cannot tell it apart from a stored
			// zero.
			if(oMeasurement.IsEmpty()) {
				return 0;
			} else {
				return oMeasurement.Value;
			}
		}


        public virtual void SetMeasurementValue(int nTypeId, Float nVal) 
        {

            var oMeasurement = GetMeasurement(nTypeId);

            // Unknown type ids are ignored silently.
            if (oMeasurement.IsEmpty())
            {
                return;
            }


            oMeasurement.Value = nVal ;
            // The measurement saves itself only when the new value marked it as changed.
            if (oMeasurement.HasChanged)
            {
                oMeasurement.Save();
            }

        }


		/// <summary>
		/// Read sqm measurements for the room
		/// </summary>
		public virtual Float GetSqm(String cType) {
			LoadSqms(false);
			// Names are compared after trimming on both sides, so "Office " matches "Office".
			int n = (int) aSqm.AScanExact(x => ((String)x[0]).AllTrim() == cType.AllTrim());
			
			if (n > 0) {
				return (Float) aSqm[n - 1][1];
			}

			// An unknown part name logs a debug line and returns 0.
			Library_XSharp.Functions.DebugOutput("ERROR: WRONG SQM TYPE ", cType);
			return 0;
		}


		/// <summary>
		/// Get the editable status off a zone for a room.
		/// </summary>
		public virtual Logic GetZoneEditableStatus(String cType) {
			LoadZoneInfo();

			// Looks up the zone type in the cached zones, stored as type, zone and editable.
			int n = (int) aZones.AScanExact(x => x[0] == cType);

			if (n > 0) {
				return (Logic) aZones[n - 1][2];
			}

			// A zone type with no entry counts as editable.
			return true;
		}


        
        /// <summary>
        /// Returns a list of each equipment list that has a quantity on this room
        /// </summary>
        [ClipperCallingConvention(new string[] { })]
        public virtual List<EquipmentListType> GetEquipmentLists(params Usual[] p)
        {
            var oRes = new List<EquipmentListType>();

            // Tests each list type the project defines, in the project's order.
            foreach (var l in oProject.RoomPreferencesManager.EquipmentListTypes)
            {
                if (this.HasEquipmentList(l))
                {
                    oRes.Add(l);
                }
            }

            return oRes;
        }


		public virtual Logic HasEquipmentList(EquipmentListType equipmentList) {
			return EquipmentTypeFor(equipmentList) > 0;
		}


		/// <summary>
		/// Constructor
		/// </summary>
		public Room(Int32 nId, Project oProject, SQLQuery oQuery, Logic lLoad) : base(nId, oProject) {
            // The string fields default to empty so comparisons and IsEmpty checks never meet null
            // before a load.
            cDrawingName = cDrawingName ?? "";
            cDrawingNumber = cDrawingNumber ?? "";
            cArcitectNumber = cArcitectNumber ?? "";
            cRFPTypeText = cRFPTypeText ?? "";
            cUserRoomNumber = cUserRoomNumber ?? "";
            cDescription = cDescription ?? "";
            cRoomSurfaceTreatmentTypeText = cRoomSurfaceTreatmentTypeText ?? "";
            cProjectNo = cProjectNo ?? "";
            cProjectName = cProjectName ?? "";
            _cacheStandardRoom = new Dictionary<EquipmentListType, Int32>();
            _cacheType = new Dictionary<EquipmentListType, Int32>();
            _cacheTypeText = new Dictionary<EquipmentListType, String>();

            // The zone and description table names are set before any load; SetZone builds its SQL
            // from cZoneTable.
            cZoneTable = "zone_room_map";
            cRoomDescriptionTable = "room_description";


            // With lLoad the given query row is used as is, and Load leaves that query open for
            // the caller.
            if(lLoad) {
                Load(oQuery);
            }
        }


        public Room(Int32 nId, Project oProject) : base(nId, oProject)
        {
            cDrawingName = cDrawingName ?? "";
            cDrawingNumber = cDrawingNumber ?? "";
            cArcitectNumber = cArcitectNumber ?? "";
            cRFPTypeText = cRFPTypeText ?? "";
            cUserRoomNumber = cUserRoomNumber ?? "";
            cDescription = cDescription ?? "";
            cRoomSurfaceTreatmentTypeText = cRoomSurfaceTreatmentTypeText ?? "";
            cProjectNo = cProjectNo ?? "";
            cProjectName = cProjectName ?? "";
            _cacheStandardRoom = new Dictionary<EquipmentListType, Int32>();
            _cacheType = new Dictionary<EquipmentListType, Int32>();
            _cacheTypeText = new Dictionary<EquipmentListType, String>();

            cZoneTable = "zone_room_map";
            cRoomDescriptionTable = "room_description";
            // This constructor always loads by id with its own query.
            Load(null);
        }


		/// <summary>
		/// Load an item from the database
		/// </summary>
        public override Logic Load(SQLQuery oQueryIn)
        {
            SQLQuery q;
            Logic lDontClose = true;

            // With no query given, the room is read by nID and exactly one row is required; a
            // query passed in belongs to the caller and is not closed here.
            if (oQueryIn.IsEmpty())
            {
                q = new SQLQuery("SELECT r.*, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists  FROM room r WHERE r.id=?", new Array(nID));

                if (!q.Success || q.RowCount != 1)
                {
                    q.Close();
                    return false;
                }
            }
            else
            {
                q = oQueryIn;
                lDontClose = false;
            }

            Logic lRet = this._DoLoad(q);
            if (lDontClose)
                q.Close();

            // Any reload empties the equipment cache so per-list data is re-read on the next
            // lookup.
            ClearEquipmentCache();

            return lRet;
        }


        public virtual Logic LoadFromFuncNo(String cFuncNo) {
            SQLQuery q;

            // The function number is looked up within the current project only, and the match must
            // be unique.
            q = new SQLQuery("SELECT r.*, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists  FROM room r JOIN room_function_structure f ON (r.level=f.id) WHERE room_func_no=? AND f.project_id=?", new Array(cFuncNo, oProject.Number));
            if (!q.Success) {
                q.Close();
                return false;
            }

            if (q.RowCount != 1) {
                q.Close();
                return false;
            }

            Logic lRes = _DoLoad(q);
            // The id comes from the row because this method can load a room into an object created
            // for another id.
            nID = (Int32)q.FieldGetByName("id");
            // The fields just loaded match the database, so the object starts clean.
            lHasChanged = false;

            q.Close();
            return lRes;
        }


		/// <summary>
		/// Read sqm measurements for the room
		/// </summary>
        public virtual void LoadSqms(Logic lForce) {
			// The non-short-circuit or evaluates both operands; either a first call or lForce runs
			// the query.
			if (!lSqmLoaded | lForce) {
				lSqmLoaded = true;
				SQLQuery q = new SQLQuery("SELECT name, sqm FROM room_sqm WHERE room=?", new Array(nID));

				if (!q.Success)
                {
					q.Close();
					return;
				}

				// A failed query leaves the previous aSqm in place, while a success rebuilds it
				// from scratch.
				aSqm = new Array();
				while (!q.EOF)
                {
					aSqm.AAdd(new Array(q.FieldGetByName("name").FromDBToString(), q.FieldGetByName("sqm").FromDBToFloat()));
					q.Skip();
				}

				q.Close();
			}
		}


        public virtual void Mark(String c) {
            // The database function takes the room id and the given text; on success the room
            // counts as marked, matching the deleted column read by _DoLoad.
            SQLQuery q = new SQLQuery("SELECT delete_room(?,?)", new Array(nID.AsString(), c));

            if (q.Success) {
                lMarked = true;
            }

            q.Close();
        }


		/// <summary>
		/// Create a new (empty) FileRecord object, using the current parameters
		/// </summary>
		[ClipperCallingConvention(new string[] { })]
		public override FileRecord NewFile(params Usual[] p) {
			FileServiceManager oFSM = oProject.FileServiceManager;
			// A new file with id 0 is bound to this room and to the project's file service manager
			// so it can be uploaded later.
			RoomFile oFile = new RoomFile(0, this, oProject);
            oFile.FileServiceManager = oFSM;

			return oFile;
		}

		public virtual IList<RoomArticleOccurrence> GetOccurrencesWithSubArticles2(EquipmentListType oListType) {
			// Wraps the X# array result as a typed .NET list of room occurrences, with
			// sub-articles included.
			return Library_XSharp.Functions.ToDotNetArray(this.GetArticleOccurrences(true, null, oListType)).Cast<RoomArticleOccurrence>().ToList();
		}

        public Array GetOccurrences(FieldQueryParts oQueryParts, EquipmentListType oListType)
        {
            return this.GetArticleOccurrences(false, oQueryParts, oListType);
        }

        public Array GetOccurrencesWithSubArticles(FieldQueryParts oQueryParts, EquipmentListType oListType)
        {
            return this.GetArticleOccurrences(true, oQueryParts, oListType);
        }

		[ClipperCallingConvention(new string[] { })]
		public virtual Array PurhcaseSummaryOccurrence(params Usual[] p) {
			SQLQuery q;
			Array aRes = new Array();

			// The room-with-moved mode of the purchase function is joined with several room
			// aliases so each occurrence carries the function numbers of its planned, previously
			// planned, agreement, ordered and addition-order rooms.
			q = new SQLQuery(
				@"
SELECT
 occurrence_id, pa.article_func_no, pa.name AS planned_article_name, ta.name AS purchase_article_name, oa.article_no AS supplier_article_no, oa.article_name AS supplier_article_name, oa.supplier_id AS supplier_id, s1.name as supplier_name,
 po.*,
 pr.room_func_no as pr_room_func_no, wr.room_func_no as wr_room_func_no, ar.room_func_no as ar_room_func_no, odr.room_func_no AS ordered_room_func_no, aor.room_func_no as aor_room_func_no
 FROM purchase_occurrence('room-with-moved',?,?) po
 LEFT JOIN article pa ON (po.article_id=pa.article_id)
 LEFT JOIN tender_article ta ON (ta.tender_id=po.tender_id AND ta.article_id=po.article_id)
 LEFT JOIN offered_article_limited oa ON (po.offered_article_id=oa.offered_article_id)
 LEFT JOIN supplier s1 ON (s1.supplier_id=oa.supplier_id)
 LEFT JOIN room pr ON (pr.id=po.planned_room)
 LEFT JOIN room wr ON (wr.id=po.was_planned_room)
 LEFT JOIN room ar ON (ar.id=po.agreement_room)
 LEFT JOIN room odr ON (odr.id=po.ordered_room)
 LEFT JOIN room aor ON (aor.id=po.addition_order_room)
 ORDER BY pa.article_func_no",
				new Array(nID, oProject.Number)
			);

			if (q.Success) {
				while (!q.EOF) {
					// No article object is passed; each occurrence fills itself from the joined
					// columns in Load.
					PurchaseSummaryOccurrence oRoomOccurrence = new PurchaseSummaryOccurrence(null, this, oProject.RoomPreferencesManager.EquipmentListTypeByID(q.FieldGetIntByName("equipment_list_type_id")), oProject);
					oRoomOccurrence.Load(q);
					aRes.AAdd(oRoomOccurrence);
					q.Skip();
				}
			}
			
			q.Close();
			return aRes;
		}


        public override Logic Save() {
            SQLQuery q;

            // Nothing is written unless a tracked field changed, and an unchanged room counts as
            // saved.
            if (!lHasChanged) {
                return true;
            }

            // The second array pairs one flag with each parameter, true for the string values and
            // false for the numeric ones and the id.
            q = new SQLQuery(@"UPDATE ROOM SET name=?, drawing_no=?, drawing_name=?, arcitect_no=?, user_room_no=?, programmed_sqm=?, actual_sqm=?, description=?, room_note=?, treatment_circumference=?, treatment_height=? WHERE id=?", new Array(cName, cDrawingNumber, cDrawingName, cArcitectNumber, cUserRoomNumber, nProgrammedSqm, nActualSqm, cDescription, cNote, nTreatmentCircumference, nTreatmentHeight, nID), new Array(true, true, true, true, true, false, false, true, true, false, false, false));

            // The change data is refreshed from log_room right after the update is issued, before
            // its result is checked.
            GetLastChanged();

            Logic lRes = q.Success;
            q.Close();

            // The changed flag is cleared only when the update succeeded, so a failed save keeps
            // its edits flagged.
            lHasChanged = !lRes;
            return lRes;
        }


        public virtual Logic SetSqm(String cType, Float nVal) {
            SQLQuery q;
            String cSql;
            Array aParams;
            Float sqm = 0;
            LoadSqms(false);

            // Parts are matched by trimmed name, as in GetSqm; an unknown name logs a debug line
            // and returns false.
            uint n = aSqm.AScanExact(x => ((String)x[0]).AllTrim() == cType.AllTrim());
            if (n < 1)
            {
                Library_XSharp.Functions.DebugOutput("ERROR: WRONG SQM TYPE ", cType);
                return false;
            }

            // Save only if there is a changed value
            if (aSqm[(int)n - 1][1] != (Usual)nVal)
            {
                ((Array)aSqm[(int)n - 1])[1] = nVal;

                cSql = "UPDATE room_sqm SET sqm=? WHERE room=? AND name=?";
                aParams = new Array(nVal, nID, cType);

                q = new SQLQuery(cSql, aParams);

                if (!q.Success)
                {
                    q.Close();
                    return false;
                }

                q.Close();
            }

            // After any part changes, ProgrammedSqm is set to the sum of all parts, which also
            // updates the room level's running sum: with parts 10 and 5, setting the second to 8
            // gives 18.
            aSqm.AEval(x => sqm+= (Float)x[1]);
            ProgrammedSqm = sqm;
            return true;
        }


        public override Logic SetZone(String cType, String cName) {
            SQLQuery q;
            Logic lRes = false;
            String cSql;
            Array aParams;

            LoadZoneInfo();
            // The cached zones are searched for the type with inexact equality; n is the one-based
            // position, or 0 when absent.
            uint n = aZones.AScanExact( x => Usual.__InexactEquals(x[0], cType));

            // If the zone is in our list and the parameter cName is empty, delete it
            if (n > 0 && cName.IsEmpty() && !String.IsNullOrEmpty(((Array)aZones[(int)n - 1])[1].AsString())) {
                // Zones inherited from the standard room are not editable, so clearing one shows
                // an error and returns false.
                if(! (Logic)aZones[(int)n - 1][2]) {
                    new VO.ErrorBox(Usual._NIL, Languages.Language.GetLang("LANG_ERROR_211")).Show();
                    return false;
                }

                cSql = "DELETE FROM "+cZoneTable+" WHERE room=? AND zone_type=?";
                aParams = new Array(nID, cType);

                q = new SQLQuery(cSql, aParams);

                if (q.Success) {
                    // The entry is removed from the cache only after the database delete succeeds,
                    // and the array is shrunk by one.
                    aZones.ADel(n);
                    aZones.ASize(aZones.ALen()-1);
                    lRes = true;
                }

                q.Close();
            // If nothing to zone in aZones and cName isn't empty, insert current values
            } else if(n< 1 && !cName.IsEmpty()) {
                // Before a zone is added, the room's RFP data tied to that zone type is counted;
                // if any exists, the user must confirm its removal, and declining aborts the whole
                // change.
                cSql = "SELECT count(*)  FROM rfp_zone_view v JOIN rfp_data_room d USING (flag_no, group_no, group_element_no) WHERE d.room=? AND v.type=?";
                aParams = new Array(nID, cType);

                q = new SQLQuery(cSql, aParams);

                if (!q.Success) {
                    q.Close();
                    return false;
                }

                if(q.FieldGet(1)>0) {
                    if (!Functions.YesNoBox(Languages.Language.GetLang("LANG_WARNING"), Languages.Language.GetLang("LANG_SOLVE_ERROR_212").StringMerge(cRoomFunctionNumber), this.oProject.ShellWindow)) {
                        q.Close();
                        return false;
                    }

                    q.Close();

                    cSql = "DELETE FROM rfp_data_room USING rfp_zone_view WHERE rfp_data_room.flag_no=rfp_zone_view.flag_no AND rfp_data_room.group_no=rfp_zone_view.group_no AND rfp_data_room.group_element_no=rfp_zone_view.group_element_no AND rfp_data_room.room=? AND rfp_zone_view.type=?";
                    q = new SQLQuery(cSql, new Array(nID, cType));

                    if (!q.Success) {
                        q.Close();
                        return false;
                    }
                }

                q.Close();

                cSql = "INSERT INTO "+cZoneTable+" (room, zone_type, zone) VALUES (?,?,?) ";
                aParams = new Array(nID, cType, cName);
                q = new SQLQuery(cSql, aParams);


                if (q.Success) {
                    // The new zone is cached as editable because it lives in the room's own zone
                    // table.
                    aZones.AAdd(new Array(cType, cName, true));
                    lRes = true;
                }
                q.Close();
            // If aZones contains the 'type' and we received a different cName, update the zone
            } else if(n>0 && !cName.IsEmpty() && !Functions.StrEquals(cName, (String)((Array)aZones[(int)n - 1])[1])) {
                if(!(Logic)aZones[(int)n - 1][2]) {
                    new VO.ErrorBox(Usual._NIL, Languages.Language.GetLang("LANG_ERROR_211")).Show();
                    return false;
                }

                cSql = "UPDATE "+cZoneTable+" SET zone=? WHERE room=? AND zone_type=?";
                aParams = new Array(cName, nID, cType);

                q = new SQLQuery(cSql, aParams);

                if (q.Success) {
                    ((Array)aZones[(int)n - 1])[1] = cName;
                    lRes = true;
                }

                q.Close();
            }
            
            // False also covers the case where no branch applied, such as clearing a zone that is
            // not set.
            return lRes;
        }


        [ClipperCallingConvention(new string[] { })]
        public override String TabWindowUpdatedByOtherUser(params Usual[] p)
        {
            SQLQuery q;
            String cTime = "";
            String cCheckTime;
            String cUsername = "";

            // Finds who wrote the newest RFP data log entry for this room.
            q = new SQLQuery("SELECT username, time FROM log_rfp_data_room WHERE room = ? AND time=(SELECT MAX(time) FROM log_rfp_data_room WHERE room = ? )", new Array(ID.AsString(), ID.AsString()));
            if (!q.Success)
            {
                q.Close();
                return "";
            }

            cTime = "";
            cUsername = "";

            if (!q.EOF)
            {
                cTime = q.FieldGetDateTimeByName("time").FormatDateTimeString();
                cUsername = q.FieldGetByName("username").FromDBToString();
            }

            cCheckTime = RFPChanged;
            q.Close();
            // The newest log time is compared by ordinal string order with the RFP change time
            // this object last read; a later entry returns that user's name, otherwise an empty
            // string, which is also the result when there are no log rows.
            if (String.Compare(cTime, cCheckTime, StringComparison.Ordinal) > 0)
            {
                return cUsername;
            }

            return "";
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void Unmark(params Usual[] p)
        {
            SQLQuery q;

            // Clears the soft-delete flag in the database and, on success, in lMarked.
            q = new SQLQuery("UPDATE room SET deleted=FALSE WHERE id=?", new Array(ID));

            if (q.Success)
            {
                lMarked = false;
            }

            q.Close();
        }
    }
}
