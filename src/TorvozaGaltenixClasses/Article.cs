#pragma warning disable 1591

using System;
using System.Linq;
using System.Collections.Generic;

using XSharp;
using static XSharp.RT.Functions;

using Languages;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using Domain;
using Infrastructure.ORM;

using Functions = XSharp.RT.Functions;
using Array = XSharp.__Array;
using DBFunctions = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// The Article class.
	/// </summary>
	public class Article : DBItem
	{
		#region Fields
		/// <summary>
		/// The c article number.
		/// </summary>
		protected string cArticleNumber;

		/// <summary>
		/// The c child number.
		/// </summary>
		protected string cChildNumber;

		/// <summary>
		/// The c price comment.
		/// </summary>
		protected string cPriceComment;
		
		/// <summary>
		/// The c price reference.
		/// </summary>
		protected string cPriceReference;
		
		/// <summary>
		/// The c responsibility.
		/// </summary>

		protected string cResponsibility;
		
		/// <summary>
		/// The c budget group.
		/// </summary>
		protected string cBudgetGroup;

		/// <summary>
		/// The c nkk n group.
		/// </summary>
		protected string cNKKNGroup;

		/// <summary>
		/// The c nkk n group id.
		/// </summary>
		protected string cNKKNGroupID;

		/// <summary>
		/// The c tender level.
		/// </summary>
		
		protected string cTenderLevel;
		
		/// <summary>
		/// The c note.
		/// </summary>
		protected string cNote;

		/// <summary>
		/// The c nkk n description.
		/// </summary>

		protected string cNKKNDescription;
		
		/// <summary>
		/// The c bim id.
		/// </summary>
		protected string cBimID;
		
		/// <summary>
		/// The n article func level id.
		/// </summary>
		protected int nArticleFuncLevelID;
		
		/// <summary>
		/// The n tender level id.
		/// </summary>
		protected int nTenderLevelID;

		/// <summary>
		/// The n parent id.
		/// </summary>
		protected int nParentId;

		/// <summary>
		/// The o parent article.
		/// </summary>
		protected Article oParentArticle;
		
		/// <summary>
		/// The n price.
		/// </summary>
		protected double nPrice;
		
		/// <summary>
		/// The l bip.
		/// </summary>
		protected bool lBIP;
		
		/// <summary>
		/// The l to be drawn.
		/// </summary>
		protected bool lToBeDrawn;
				
		/// <summary>
		/// The l has ifc data.
		/// </summary>
		protected bool lHasIFCData;
		
		/// <summary>
		/// The l has docs.
		/// </summary>
		protected bool lHasDocs;
		
		/// <summary>
		/// The o price date.
		/// </summary>
		protected DateTime oPriceDate;
		
		/// <summary>
		/// The a placement.
		/// </summary>
		protected Array aPlacement;

		/// <summary>
		/// The c n s3420 code.
		/// </summary>
		protected string cNS3420Code;

		/// <summary>
		/// The c n s3420 text.
		/// </summary>
		protected string cNS3420Text;
		
		/// <summary>
		/// The c n s3420 sub text.
		/// </summary>
		protected string cNS3420SubText;

		/// <summary>
		/// The c n s3420 version.
		/// </summary>
		protected string cNS3420Version;

		/// <summary>
		/// The n n s3420 post no.
		/// </summary>
		protected int nNS3420PostNo;

		/// <summary>
		/// The a ifc element types.
		/// </summary>
		protected Array aIfcElementTypes;

		#endregion

		/// <summary>
		/// The o offered article.
		/// </summary>
		protected OfferedArticle oOfferedArticle;
		
		/// <summary>
		/// The o changed date time.
		/// </summary>
		protected DateTime oChangedDateTime;
		
		/// <summary>
		/// Gets a value indicating whether has docs.
		/// </summary>
		public virtual bool HasDocs
		{
			get { return lHasDocs; }
		}

		/// <summary>
		/// Gets or sets the _ bim id.
		/// </summary>
		public virtual string _BimID
		{
			get { return cBimID; }
			set 
			{ 
				if (cBimID != value) 
				{
					lHasChanged = true; 
					cBimID = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the article func level.
		/// </summary>
		public virtual int ArticleFuncLevel
		{
			get { return nArticleFuncLevelID;}
			set 
			{ 
				if (value != nArticleFuncLevelID) 
				{
					lHasChanged = true; 
					nArticleFuncLevelID = value; 
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the article number.
		/// </summary>
		public virtual string ArticleNumber
		{
			get { return cArticleNumber;}
			set {cArticleNumber = value;}
		}
		
		/// <summary>
		/// Gets the bim id.
		/// </summary>
		public virtual string BimID
		{
			// If no BIM id is stored, the article number is used as the BIM id.
			get	{ return Functions.Empty(cBimID) ? cArticleNumber : cBimID; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether bip.
		/// </summary>
		public virtual bool BIP
		{
			get { return lBIP; }
			set 
			{ 
				if (lBIP != value) 
				{
					lHasChanged = true; 
					lBIP = value; 
				}
			}
		}
		
		/// <summary>
		/// Gets the bip text.
		/// </summary>
		public virtual string BIPText
		{
			get { return lBIP ? Language.GetLang("LANG_YES") : Language.GetLang("LANG_ANSWER_NO");}
		}
		
		/// <summary>
		/// Gets or sets the budget group.
		/// </summary>
		public virtual string BudgetGroup
		{
			get { return cBudgetGroup;}
			set 
			{
				if (!Library_XSharp.Functions.StrEquals(cBudgetGroup,value)) 
				{
					lHasChanged = true;
					cBudgetGroup = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether has if c data.
		/// </summary>
		public virtual bool HasIFCData
		{
			get { return lHasIFCData;}
			set {lHasIFCData = value;}
		}

		/// <summary>
		/// Gets or sets the ifc element types.
		/// </summary>
		public virtual Array IfcElementTypes
		{
			get
			{
				return aIfcElementTypes;
			}
			set
			{
				aIfcElementTypes = value;
			}
		}

		/// <summary>
		/// Gets the images.
		/// </summary>
		public override Array Images
		{
			get
			{
				Array aImages = new Array();
				// The parent images come first, marked readonly, and the article's own images
				// follow. The outer ORDER BY readonly DESC decides the final order. The ORDER BY
				// inside each UNION branch does not fix that order.
				string cQuery = "(" +
							 "(SELECT id, time, username,last_name ||', '|| first_name || ' (" + Language.GetLang("LANG_FROM_PARENT") + ")' as full_name, note, position, true as readonly FROM article_image " +
							 "LEFT JOIN users USING (username) WHERE article_id IN (SELECT parent_id FROM article_children WHERE child_id = ?) ORDER BY position, time)" +
							 "UNION " +
							 "(SELECT id, time, username,last_name ||', '|| first_name as full_name, note, position, false as readonly FROM article_image " +
							 "LEFT JOIN users USING (username) WHERE article_id=? ORDER BY position, time)) ORDER BY readonly DESC, position, time ";
							 SQLQuery oQuery = new SQLQuery(cQuery, new Array(nID,nID), false);
				if(oQuery.Success)
				{
					while (!oQuery.EOF)
					{
						string cDate = Library_XSharp.Functions.FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
						ArticlePicture oImage = new ArticlePicture(oProject,oQuery.FieldGetIntByName("id"), cDate, oQuery.FieldGetStringByName("full_name"), oQuery.FieldGetStringByName("note"), oQuery.FieldGetIntByName("position"),oQuery.FieldGetBoolByName("readonly"));
						Functions.AAdd(aImages, oImage);
						oQuery.Skip(1);
					}
				}
				oQuery.Close();
				
				return aImages;
			}
		}

		/// <summary>
		/// Gets the new image object.
		/// </summary>
		public override DBItemPicture NewImageObject
		{
			get { return new ArticlePicture(oProject, 0, "", "", "", 0, false); } 
		}
		
		/// <summary>
		/// Gets the new image object in front.
		/// </summary>
		public virtual DBItemPicture NewImageObjectInFront
		{
			get 
			{
				DBItemPicture oImage = this.NewImageObject;
				oImage.Position = 1;
				//Move all existing pictures up
				SQLQuery oTemp = new SQLQuery("UPDATE article_image SET position = position + 1 WHERE article_id = ?", new Array(ID), false);
				oTemp.Close();
				return oImage;
			}
		}
		
		/// <summary>
		/// Gets the nkk n description.
		/// </summary>
		public virtual string NKKNDescription
		{
			get { return cNKKNDescription;}
		}

		/// <summary>
		/// Gets the nkk n group.
		/// </summary>
		public virtual string NKKNGroup
		{
			get { return cNKKNGroup;}
		}

		/// <summary>
		/// Gets or sets the nkk n group id.
		/// </summary>
		public virtual string NKKNGroupID
		{
			get { return cNKKNGroupID; }
			set 
			{ 
				if (cNKKNGroupID != value) 
				{
					this.lHasChanged = true; 
					// The group name belongs to the old id, so it is cleared and not reloaded
					// until the next Load.
					cNKKNGroup = string.Empty; //This clears the value for the NKKN groupname
					cNKKNGroupID = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the note.
		/// </summary>
		public virtual string Note
		{
			get { return cNote;}
			set 
			{ 
				if (!Library_XSharp.Functions.StrEquals(cNote,value)) 
				{
					lHasChanged = true; 
					cNote = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the n s3420 code.
		/// </summary>
		public virtual string NS3420Code
		{
			get { return this.cNS3420Code;}
			set 
			{
				if(!Library_XSharp.Functions.StrEquals(value,this.cNS3420Code)) 
				{
					this.cNS3420Code = value;
					this.lHasChanged = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the n s3420 post no.
		/// </summary>
		public virtual int NS3420PostNo
		{
			get {return nNS3420PostNo;}
			set 
			{
				if(value != this.nNS3420PostNo)
				{
					this.nNS3420PostNo = value;
					lHasChanged = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the n s3420 sub text.
		/// </summary>
		public virtual string NS3420SubText
		{
			get {return this.cNS3420SubText;}
			set 
			{
				if(!Library_XSharp.Functions.StrEquals(value,this.cNS3420SubText)) 
				{
					this.cNS3420SubText = value;
					lHasChanged = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the n s3420 text.
		/// </summary>
		public virtual string NS3420Text
		{
			get { return this.cNS3420Text;}
			set 
			{
				if(!Library_XSharp.Functions.StrEquals(value,this.cNS3420Text)) 
				{
					this.cNS3420Text = value;
					lHasChanged = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets the n s3420 version.
		/// </summary>
		public virtual string NS3420Version
		{
			get { return this.cNS3420Version;}
			set 
			{
				if(!Library_XSharp.Functions.StrEquals(value,this.cNS3420Version)) 
				{
					this.cNS3420Version = value;
					lHasChanged = true;
				}
			}
		}

		/// <summary>
		/// Gets the occurrences.
		/// </summary>
		public override Array Occurrences
		{
			get { return this.GetOccurrences(null); }
		}
		
		/// <summary>
		/// Gets the sub articles.
		/// </summary>
		public virtual List<SubArticleOccurrence> SubArticles
		{
			get
			{
				List<SubArticleOccurrence> lo = new List<SubArticleOccurrence>();
				Array aSubs = this.GetOccurrences(null);

				uint subCount = Functions.ALen(aSubs);
                for (int i = 1; i <= subCount; i++)
                {
                    lo.Add((SubArticleOccurrence)__Usual.ToObject(aSubs[i - 1]));
                }

				return lo;
			}
		}

		/// <summary>
		/// Gets or sets the offered article.
		/// </summary>
		public virtual OfferedArticle OfferedArticle
		{
			get { return oOfferedArticle; }
			set { oOfferedArticle = value; }
		}

		/// <summary>
		/// Gets the placement.
		/// </summary>
		public virtual Array Placement
		{
			get
			{
				// The placement is computed once and cached. A failed query is not cached and
				// returns an empty array, so it is tried again on the next read.
				if(aPlacement == null)
				{
					SQLQuery oQuery = new SQLQuery("SELECT a.name AS name, b.no AS no, b.name AS value " +
								"FROM article_func_structure_name a, article_func_structure b " +
								"WHERE article_level_depth(b.level_id) = a.no AND levels_above_article(?, b.level_id) ORDER BY a.no", new Array(nID));

					if (!oQuery.Success)
					{
						oQuery.Close();
						return new Array();
					}

					Array aNames = new Array();
					Array aDepths = new Array();
					Array aValues = new Array();

					aPlacement = new Array();
					while (!oQuery.EOF)
					{
						Functions.AAdd(aNames, DBFunctions.FromDBToString(oQuery.FieldGetByName("name")));
						Functions.AAdd(aDepths, DBFunctions.FromDBToString(oQuery.FieldGetByName("no")));
						Functions.AAdd(aValues, DBFunctions.FromDBToString(oQuery.FieldGetByName("value")));
						
						oQuery.Skip(1);
					}
					// The result holds three parallel arrays of names, depths and values, one
					// entry per row, in structure depth order.
					Functions.AAdd(aPlacement, aNames);
					Functions.AAdd(aPlacement, aDepths);
					Functions.AAdd(aPlacement, aValues);
					oQuery.Close();
				}
				return this.aPlacement;
			}
		}

		/// <summary>
		/// Gets or sets the price.
		/// </summary>
		public virtual double Price
		{
			get
			{	
				return this.nPrice;
			}
			set
			{
				if(this.nPrice != value)
				{
					this.lHasChanged = true;
					this.nPrice = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the price comment.
		/// </summary>
		public virtual string PriceComment
		{
			get { return cPriceComment;}
			set 
			{
				if (!Library_XSharp.Functions.StrEquals(cPriceComment,value)) 
				{
					lHasChanged = true; 
					cPriceComment = value;
				}
			}
		}
		
		/// <summary>
		/// Gets the price date.
		/// </summary>
		public virtual DateTime PriceDate
		{
			get { return oPriceDate;}
		}
		
		/// <summary>
		/// Gets or sets the price reference.
		/// </summary>
		public virtual string PriceReference
		{
			get {return cPriceReference;}
			set 
			{
				if (!Library_XSharp.Functions.StrEquals(cPriceReference,value)) 
				{
					lHasChanged = true; 
					cPriceReference = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the responsibility.
		/// </summary>
		public virtual string Responsibility
		{
			get { return cResponsibility;}
			set 
			{ 
				if (cResponsibility != value) 
				{
					lHasChanged = true;
					cResponsibility = value;
					// Editable follows the responsibility, with permission level 1, as soon as the
					// value changes.
					Editable = oProject.User.HasResponsibilityPermission(cResponsibility,1);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the tender level.
		/// </summary>
		public virtual int TenderLevel
		{
			get { return nTenderLevelID;}
			set 
			{ 
				if (nTenderLevelID != value) 
				{
					lHasChanged = true; 
					nTenderLevelID = value; 
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the tender level text.
		/// </summary>
		public virtual string TenderLevelText
		{
			get { return cTenderLevel;}
			set 
			{ 
				if (cTenderLevel != value) 
				{
					lHasChanged = true; 
					cTenderLevel = value; 
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether to be drawn.
		/// </summary>
		public virtual bool ToBeDrawn
		{
			get { return lToBeDrawn; }
			set 
			{ 
				if (lToBeDrawn != value) 
				{
					lHasChanged = true; 
					lToBeDrawn = value; 
				}
			}
		}
		
		/// <summary>
		/// Gets the to be drawn text.
		/// </summary>

		public virtual string ToBeDrawnText
		{
			get { return lToBeDrawn ? Language.GetLang("LANG_YES") : Language.GetLang("LANG_ANSWER_NO");}
		}

		/// <summary>
		/// The change tender group.
		/// </summary>
		/// <param name="n">The n<see cref="int"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public virtual bool ChangeTenderGroup(int n)
		{
			// If the value is unchanged there is nothing to write, and the call counts as a
			// success. A failed UPDATE leaves the cached id as it was.
			if(n != this.nTenderLevelID)
			{
				SQLQuery oTemp = new SQLQuery("UPDATE article SET tender_id=? WHERE article_id=?",  new Array(n, nID), false);
				if (oTemp.Success)
				{
					nTenderLevelID = n;
					oTemp.Close();	
					return true;
				}
				else 
				{
					oTemp.Close();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The copy core data to.
		/// </summary>
		/// <param name="oArticle">The o article<see cref="Article"/></param>
		public virtual void CopyCoreDataTo(Article oArticle)
		{
			oArticle.ArticleFuncLevel = this.nArticleFuncLevelID;
			oArticle.BIP = this.lBIP;
			oArticle.BudgetGroup = this.cBudgetGroup ;
			oArticle.Name = this.cName;
			oArticle.NKKNGroupID = this.cNKKNGroupID;
			oArticle.Note = this.cNote;
			oArticle.NS3420Code = this.cNS3420Code;
			oArticle.NS3420PostNo = this.nNS3420PostNo;
			oArticle.NS3420SubText = this.cNS3420SubText;
			oArticle.NS3420Text = this.cNS3420Text;
			oArticle.NS3420Version = this.cNS3420Version;
			oArticle.Price = this.nPrice;
			oArticle.PriceComment = this.cPriceComment;
			oArticle.PriceReference = this.cPriceReference;
			oArticle.Responsibility = this.cResponsibility;
			oArticle.TenderLevel = this.nTenderLevelID;
			oArticle.ToBeDrawn = this.lToBeDrawn;
			oArticle._BimID = this._BimID;
			// ParentArticle is copied last, and its setter clears ChildNumber whenever the parent
			// id changes. That is why the child number itself is not copied.
			oArticle.ParentArticle = this.ParentArticle;
		}

		public override DBRecord Copy(params __Usual[] args)
		{
			SQLQuery copyQuery = new SQLQuery("SELECT copy_article(?)", new Array(nID), false);
			if(!copyQuery.Success)
			{
				copyQuery.Close();
				return null;
			}
				
			// The copy is made in the database by copy_article. The returned id is loaded into a
			// new Article, and null means the copy failed.
			int nCopyID = copyQuery.FieldGetInt(1);
			copyQuery.Close();
			return new Article(nCopyID, oProject, null, true);
		}

		public virtual void CopySpecFrom(int nID)
		{
			SQLQuery oQuery;
			oQuery = new SQLQuery("SELECT copy_article_spec(?,?)", new Array(nID,this.nID), false);
			if (oQuery.Success)
			{
				// Last-changed info is re-read only after a successful copy, because the copy is
				// logged against this article.
				this.GetLastChanged();
			}
			oQuery.Close();
		}

		public virtual void CopySpecTo(int nID)
		{
			SQLQuery oQuery;
			oQuery = new SQLQuery("SELECT copy_article_spec(?,?)", new Array(this.nID,nID), false);
			oQuery.Close();
		}

		public virtual void CopySubArticleFrom(int nID)
		{
			SQLQuery oQuery;
			oQuery = new SQLQuery("SELECT copy_subarticle(?,?)", new Array(nID,this.nID), false);
			oQuery.Close();
		}

		public virtual void CopySubArticleTo(int nID)
		{
			SQLQuery oQuery;
			oQuery = new SQLQuery("SELECT copy_subarticle(?,?)", new Array(this.nID,nID), false);
			oQuery.Close();
		}
		
		/// <summary>
		/// The create occurrence.
		/// </summary>
		/// <param name="oItem">The o item<see cref="DBItem"/></param>
		/// <param name="oOccursIn">The o occurs in<see cref="Article"/></param>
		/// <param name="oListType">The o list type<see cref="EquipmentListType"/></param>
		/// <returns>The <see cref="ArticleOccurrence"/></returns>
		public virtual ArticleOccurrence CreateOccurrence(DBItem oItem, Article oOccursIn, EquipmentListType oListType)
		{
			// A new occurrence starts as unsaved and editable, with the quantity calculated
			// automatically.
			return new SubArticleOccurrence(oItem, oOccursIn, oListType, oProject) { IsNew = true, Editable = true, QuantityCalculate = true };
		}
		
		public virtual bool DeleteImages()
		{
			SQLQuery oQuery = new SQLQuery("DELETE FROM article_image WHERE article_id = ?",new Array(ID), false);
			bool lQuerySuccess = oQuery.Success;
			oQuery.Close();
			return lQuerySuccess;
		}

		/// <summary>
		/// The get files.
		/// </summary>
		/// <param name="args">The args<see cref="__Usual[]"/></param>
		/// <returns>The <see cref="Array"/></returns>
		public override Array GetFiles(params __Usual[] args)
		{
			SQLQuery oQuery;
			string cQuery = "";
			// The article's own files come first and can be edited, and files inherited from
			// parents are readonly. The outer ORDER BY readonly DESC decides the final order.
			cQuery = "((SELECT *, false as readonly FROM article_file JOIN article_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE article_id = ? ORDER BY document_name) UNION ";
			cQuery += "(SELECT *, true as readonly FROM article_file JOIN article_file_map USING (fileid) LEFT JOIN users u ON (uploaded_by=u.username) WHERE article_id IN (SELECT parent_id FROM article_children WHERE child_id=?))";
			cQuery += " ORDER BY readonly DESC)";
			
			// Task 2.84 : A reference to the FileServiceManager is kept since it can be be multiple
			// FileRecord instances in the FileServiceManager.Files collection.
			FileServiceManager fileServiceManager = oProject.FileServiceManager;
			
			Array aFiles = new Array();

			oQuery = new SQLQuery(cQuery, new Array(nID,nID), false);
			if(oQuery.Success)
			{
				while (!oQuery.EOF)
				{
					ArticleFile oFile = new ArticleFile(oQuery.FieldGetByName("fileid"), this, oProject, oQuery.FieldGetByName("readonly")); // Task 2.88 : Activate the ArticleFile object to handle loading of a thumbnail.
					oFile.Load(oQuery);

					oFile.FileServiceManager = fileServiceManager;				// Task 2.84 : Register a reference to the FileServiceManager in the ArticleFile object.
					Functions.AAdd(aFiles, oFile);
					oQuery.Skip(1);
				}
			}
			oQuery.Close();
			return aFiles;
		}
		
		/// <summary>
		/// The get last changed.
		/// </summary>
		/// <param name="args">The args<see cref="__Usual[]"/></param>
		public override void GetLastChanged(params __Usual[] args)
		{
			SQLQuery oQuery = new SQLQuery( "SELECT article_id, price_date, " + 
							"(SELECT username FROM log_article WHERE article_id=a.article_id ORDER BY time DESC LIMIT 1) AS username, " +
							"(SELECT time FROM log_article WHERE article_id=a.article_id ORDER BY time DESC LIMIT 1) AS time " +
							"FROM article a WHERE article_id=?", new Array(nID));

			// When there is no row, the earlier change values are left as they were.
			if (!oQuery.Success || oQuery.EOF)
			{
				oQuery.Close();
				return;
			}
			oChangedDateTime = oQuery.FieldGetDateTimeByName("time");
			cChanged = Library_XSharp.Functions.FormatDateTimeString(oChangedDateTime);
			cChangedBy = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("username"));
			oPriceDate = oQuery.FieldGetDateTimeByName("price_date");
			oQuery.Close();
			
			// Task 2.192 : For as long as specification has not contained any changes set the "Changed" time to the created time
			//              such that the sort order of the list does take this date into account.
			if (Empty(cChanged)) 
			{
				// If nothing has been logged for the article yet, the creation time and user stand
				// in as the change values, so sorting by change date still works. DateTime.Parse
				// relies on cCreated being in a format it can parse.
				if (!Empty(cCreated)) oChangedDateTime = DateTime.Parse(cCreated);
				cChanged = cCreated;
				cChangedBy = cCreatedBy;
			}
		}
		
		// Task 2.242 : If more objects are to follow an image query then return the current image sequence number to allow the
		//              objects to follow each other in the image packing sequence. If the query is the last one
		//              then the return value is irrelevant and the quicker two-argument variant of the method can be used.
		//              The logic of the GetImages() method had to change since images that are read from the parent have to be
		//              processed stepwise.
		public virtual int GetImagesByQuery(SQLQuery oQuery, Array aImages, int nCurrentPosition, bool lIsInherited )
		{
			if(oQuery.Success)
			{
				while (!oQuery.EOF)
				{
					string cDate = Library_XSharp.Functions.FormatDateTimeString(oQuery.FieldGetDateTimeByName("time"));
					// Each image's stored position is moved on by nCurrentPosition, and the
					// counter goes up by one per row. Passing the return value into the next call
					// therefore places that query's images after these ones.
					ArticlePicture oImage = new ArticlePicture(oProject,oQuery.FieldGetIntByName("id"),cDate,oQuery.FieldGetStringByName("full_name"), oQuery.FieldGetStringByName("note"),oQuery.FieldGetIntByName("position") + nCurrentPosition,lIsInherited);
					Functions.AAdd(aImages, oImage);
					nCurrentPosition++;
					oQuery.Skip(1);
				}
			}
			// The passed-in query is always closed here, even when it failed, so the caller must
			// not use it afterwards.
			oQuery.Close();
			
			return nCurrentPosition;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Article"/> class.
		/// The constructor.
		/// </summary>
		/// <param name="nId">The nID<see cref="int"/></param>
		/// <param name="oProject">The oProject<see cref="Project"/></param>
		/// <param name="oQuery">The oQuery<see cref="SQLQuery"/></param>
		/// <param name="lLoad">The lLoad<see cref="bool"/></param>
		public Article(int nId,Project oProject, SQLQuery oQuery, bool lLoad) : base(nId,oProject)
		{
			// These fields are always set to empty strings and never left null, because string
			// comparisons and saves use them directly.
			cArticleNumber = cArticleNumber ?? "";
			cChildNumber = cChildNumber ?? "";
			cPriceComment = cPriceComment ?? "";
			cPriceReference = cPriceReference ?? "";
			cResponsibility = cResponsibility ?? "";
			cBudgetGroup = cBudgetGroup ?? "";
			cNKKNGroup = cNKKNGroup ?? "";
			cNKKNGroupID = cNKKNGroupID ?? "";
			cTenderLevel = cTenderLevel ?? "";
			cNote = cNote ?? "";
			cNKKNDescription = cNKKNDescription ?? "";
			cBimID = cBimID ?? "";
			cNS3420Code = cNS3420Code ?? "";
			cNS3420Text = cNS3420Text ?? "";
			cNS3420SubText = cNS3420SubText ?? "";
			cNS3420Version = cNS3420Version ?? "";
			// This sets Editable back to true before any load. Load then narrows it by the user's
			// permission on the responsibility.
			Editable = true; // Task 2.147 : The constructor of DBItem sets Editable to true by default but this is overwritten in the object name did not exist in the database.
			// A null query makes Load fetch the row itself by nId.
			if (lLoad) Load(oQuery);
		
			
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Article"/> class.
		/// The constructor.
		/// </summary>
		/// <param name="nId">The nId<see cref="int"/></param>
		/// <param name="oProject">The oProject<see cref="Project"/></param>
		public Article(int nId,Project oProject) : base(nId,oProject)
		{
			cArticleNumber = cArticleNumber ?? "";
			cChildNumber = cChildNumber ?? "";
			cPriceComment = cPriceComment ?? "";
			cPriceReference = cPriceReference ?? "";
			cResponsibility = cResponsibility ?? "";
			cBudgetGroup = cBudgetGroup ?? "";
			cNKKNGroup = cNKKNGroup ?? "";
			cNKKNGroupID = cNKKNGroupID ?? "";
			cTenderLevel = cTenderLevel ?? "";
			cNote = cNote ?? "";
			cNKKNDescription = cNKKNDescription ?? "";
			cBimID = cBimID ?? "";
			cNS3420Code = cNS3420Code ?? "";
			cNS3420Text = cNS3420Text ?? "";
			cNS3420SubText = cNS3420SubText ?? "";
			cNS3420Version = cNS3420Version ?? "";
			Editable = true; // Task 2.147 : The constructor of DBItem sets Editable to true by default but this is overwritten in the object name did not exist in the database.		
		}

		/// <summary>
		/// The load.
		/// </summary>
		/// <param name="oQueryIn">The oQueryIn<see cref="SQLQuery"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public override bool Load(SQLQuery oQueryIn)
		{
			SQLQuery oQuery;
			bool lInternal = true;
			if(Empty(oQueryIn))
			{
				//Article ID was not appended to query, ID is set in constructor
				oQuery = new SQLQuery(@"SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count 
                                         FROM article a LEFT JOIN nkkn_group n ON a.nkkn_group=n.code WHERE article_id=?", new Array(nID)); // Task 2.280 : Fixes a bug where an item had missing file but where marked as having files because of wrong key value.
 
				if(!oQuery.Success || oQuery.EOF)
				{
					oQuery.Close();
					return false;
				}
			}
			else
			{
				oQuery = oQueryIn;
				lInternal = false;
			}
				
			nArticleFuncLevelID = DBFunctions.FromDBToInt(oQuery.FieldGetByName("level_id"));
			cName = DBFunctions.FromDBToString(oQuery.FieldGetByName("name"));
			cCreatedBy = DBFunctions.FromDBToString(oQuery.FieldGetByName("created_by"));
			cCreated = Library_XSharp.Functions.FormatDateTimeString(oQuery.FieldGetDateTimeByName("created")); // Task 2.165 : String conversion of all dates has been centralized in the query object to make these conversions more foolproof.
			cArticleNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("article_func_no"));
			cChildNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("child_number"));
			nParentId = DBFunctions.FromDBToInt(oQuery.FieldGetByName("parent_id"));
			nTenderLevelID = DBFunctions.FromDBToInt(oQuery.FieldGetByName("tender_id"));
			cNKKNGroupID = DBFunctions.FromDBToString(oQuery.FieldGetByName("nkkn_group"));
			cNKKNGroup = DBFunctions.FromDBToString(oQuery.FieldGetByName("nkkn_name"));
			cNKKNDescription = DBFunctions.FromDBToString(oQuery.FieldGetByName("nkkn_description"));
			// The price is rounded to 2 decimals through FloatFormat with a width of 15, so a
			// stored 12.345 is held here as 12.35 or 12.34, depending on how FloatFormat rounds.
			nPrice = (double)FloatFormat(DBFunctions.FromDBToFloat(oQuery.FieldGetByName("price")), 15, 2);
			oPriceDate = oQuery.FieldGetDateTimeByName("price_date"); // Task 2.165 : String conversion of all dates has been centralized in the query object to make these conversions more foolproof. This field is only date (not datetime) but the function is safe to use.
			cPriceComment = DBFunctions.FromDBToString(oQuery.FieldGetByName("price_comment"));
			cPriceReference = DBFunctions.FromDBToString(oQuery.FieldGetByName("price_reference"));
			cResponsibility = DBFunctions.FromDBToString(oQuery.FieldGetByName("responsibility"));
			lBIP = DBFunctions.FromDBToLogic(oQuery.FieldGetByName("bip"));
			cBudgetGroup = DBFunctions.FromDBToString(oQuery.FieldGetByName("budget_group"));
			cNote = DBFunctions.FromDBToString(oQuery.FieldGetByName("spesification_note"));
			cTenderLevel = DBFunctions.FromDBToString(oQuery.FieldGetByName("tender_level_name"));
			lToBeDrawn = DBFunctions.FromDBToLogic(oQuery.FieldGetByName("to_be_drawn"));
			cBimID =  DBFunctions.FromDBToString(oQuery.FieldGetByName("bim_id"));
			lHasDocs = DBFunctions.FromDBToLogic(oQuery.FieldGetByName("has_docs"));
			// The value is cast directly without a FromDB conversion, so the query passed in must
			// contain an image_count column. All three queries in this class that use Load select
			// it.
			nImageCount = (int)oQuery.FieldGetByName("image_count");
			cNS3420Code = DBFunctions.FromDBToString(oQuery.FieldGetByName("ns3420_code"));
			cNS3420Text = DBFunctions.FromDBToString(oQuery.FieldGetByName("ns3420_text"));
			cNS3420Version = DBFunctions.FromDBToString(oQuery.FieldGetByName("ns3420_revision"));
			cNS3420SubText = DBFunctions.FromDBToString(oQuery.FieldGetByName("ns3420_sub_text"));
			nNS3420PostNo = DBFunctions.FromDBToInt(oQuery.FieldGetByName("ns3420_runno"));
			// This works out Editable again from the responsibility just loaded, replacing the
			// true value set by the constructor.
			Editable = oProject.User.HasResponsibilityPermission(cResponsibility,1); // Task 2.147 : The constructor of DBItem sets Editable to true by default but this is overwritten in the object name did not exist in the database.
			// A query passed in by the caller stays open, because the caller is still moving
			// through its rows.
			if(lInternal) oQuery.Close();
            // The change info is cleared on every load. Only GetLastChanged fills it in again.
            cChanged = "";
			cChangedBy = "";
			
			return true;
		}
		
		/// <summary>
		/// The load from func no.
		/// </summary>
		/// <param name="cFuncNo">The cFuncNo<see cref="string"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public virtual bool LoadFromFuncNo(string cFuncNo)
		{
			cFuncNo = XSharp.Core.Functions.AllTrim(cFuncNo);
			if (string.IsNullOrEmpty(cFuncNo))
			{
				return false;
			}
				 
			SQLQuery oQuery = new SQLQuery("SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count " +
						                      " FROM article a LEFT JOIN nkkn_group n ON a.nkkn_group=n.code WHERE article_func_no=?",new Array(cFuncNo)); // Task 2.280 : Fixes a bug where an item had missing file but where marked as having files because of wrong key value.
			if (!oQuery.Success)
			{
				oQuery.Close();
				return false;
			}

			// A function number that matches no article, or more than one, is treated as not
			// found, so the load never picks one of several matches at random.
			if(oQuery.RowCount != 1)
			{
				oQuery.Close();
				return false;
			}

			// nID must be set before Load, because Load and later calls such as GetLastChanged key
			// on it.
			nID = (int)oQuery.FieldGetByName("article_id");
			bool lReturnValue = this.Load(oQuery);
			// These are set after Load so that a successful lookup leaves the object marked as
			// existing and unchanged.
			lHasChanged = false;
			lNew = false;

			oQuery.Close();
			return lReturnValue;
		}
		
		/// <summary>
		/// The new file.
		/// </summary>
		/// <param name="args">The args<see cref="__Usual[]"/></param>
		/// <returns>The <see cref="FileRecord"/></returns>
		public override FileRecord NewFile(params __Usual[] args)
		{
			FileServiceManager fileServiceManager = oProject.FileServiceManager;
			return new ArticleFile(0, this, oProject) { FileServiceManager = fileServiceManager };
		}
		
		/// <summary>
		/// The get occurrences.
		/// </summary>
		/// <param name="oQueryParts">The oQueryParts<see cref="FieldQueryParts"/></param>
		/// <returns>The <see cref="Array"/></returns>
		public virtual Array GetOccurrences(FieldQueryParts oQueryParts)
		{
			SQLQuery oQuery;
			SubArticleOccurrence oSubArticle = null;
			Article oArticle;
						
			// On a failed query this returns an empty array, so callers cannot tell a failure
			// apart from an article that has no sub-articles.
			Array aSubArticles = new Array();
			Array aQueryReplaceTokens = new Array();

			string cQuery = "SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count " +
							", sub.quantity as quantity, sub.quantity_calculate, CASE WHEN sub.quantity_calculate IS TRUE THEN '%1' ELSE '%2' END AS quantity_calculate_string";
							
			if (!Empty(oQueryParts))
			{
				cQuery += oQueryParts.Select; // Task 2.173 : Fields are already separated with a comma. No need to add it again.
			}
			
			cQuery += " FROM article_sub_article sub, article a LEFT JOIN nkkn_group n ON (a.nkkn_group=n.code) ";

			if (!Empty(oQueryParts))
			{
				cQuery += oQueryParts.Join;
				// The token array is taken from JoinParams itself, so the AAdd below also appends
				// nID to the array held by oQueryParts.
				aQueryReplaceTokens = oQueryParts.JoinParams;
			}

			cQuery += " WHERE sub.parent_id=? AND sub.sub_id=a.article_id " +
					  "ORDER BY a.article_func_no";
			
			// The parent id must be the last token, because its "?" comes after any placeholders
			// that oQueryParts.Join added to the query.
			Functions.AAdd(aQueryReplaceTokens, nID);
			
			// %1 and %2 in the CASE expression are replaced with the translated yes and no texts
			// before the query is built, so those words come back already in the user's language.
			oQuery = new SQLQuery(Library_XSharp.Functions.StringMergeArray(cQuery, new Array(Language.GetLang("LANG_YES"), Language.GetLang("LANG_ANSWER_NO"))), aQueryReplaceTokens);
			if(!oQuery.Success)
			{
				oQuery.Close();
				return new Array();
			}

			// Each row becomes an Article loaded from this same query, so the query must contain
			// every column that Load reads, including has_docs and image_count.
			while (!oQuery.EOF)
			{
				oArticle = new Article(DBFunctions.FromDBToInt(oQuery.FieldGetByName("article_id")), oProject, oQuery, true);

				oSubArticle = new SubArticleOccurrence(oArticle, this, null, oProject);
				oSubArticle.Quantity = DBFunctions.FromDBToInt(oQuery.FieldGetByName("quantity"));
				oSubArticle.QuantityCalculate = DBFunctions.FromDBToLogic(oQuery.FieldGetByName("quantity_calculate"));
				
				// Task 2.297 : Editable settings for the various article categories must be supported better.
				oSubArticle.Editable = oProject.User.HasResponsibilityPermission(oArticle.Responsibility,2);
				// Keep insert to database as small as possible by setting changed to false,
				// Save() will also set changed to false but has to go through all the settings and evaluate each of them.
				oSubArticle.HasChanged = false;
				Functions.AAdd(aSubArticles, oSubArticle);
				
				if (!Empty(oQueryParts))
				{
					int nPos = 1;
					// SelectAs and FieldCaches are read by the same index, so FieldCaches must
					// have at least as many entries as SelectAs. Both are stored 1-based here and
					// read with nPos - 1.
					for (; nPos <= Functions.ALen(oQueryParts.SelectAs); nPos++)
					{
						oSubArticle.AddDynData((Domain.DynGui.FieldCache)__Usual.ToObject(oQueryParts.FieldCaches[nPos - 1]), oQuery.FieldGetByName((string)oQueryParts.SelectAs[nPos - 1]));
					}
				}
				oQuery.Skip(1);
			}
			oQuery.Close();
			return aSubArticles;
		}

		/// <summary>
		/// The occurrences in room.
		/// </summary>
		/// <param name="nTenderGroupID">The nTenderGroupID<see cref="int"/></param>
		/// <param name="oListType">The oListType<see cref="EquipmentListType"/></param>
		/// <returns>The <see cref="Array"/></returns>
		public virtual Array OccurrencesInRoom(int nTenderGroupID, EquipmentListType oListType)
		{
			SQLQuery oQuery;
			RoomArticleOccurrence oRoomArticle;
			Room oRoom;

			Array aRooms, aQueryReplaceTokens;

			string cQuery = "";

			// The overload of purchase_occurrence with three arguments is used when a list type is
			// given. Either way this.nID is passed once more for the outer "ps.article_id = ?", so
			// the token count matches the placeholders in both branches.
			if (oListType != null)
			{
				cQuery = "purchase_occurrence('tender-group',?,?,?)";
				aQueryReplaceTokens = new Array(nTenderGroupID, oProject.Number, oListType.Id, this.nID);
			}
			else
			{
				cQuery = "purchase_occurrence('tender-group',?,?)";
				aQueryReplaceTokens = new Array(nTenderGroupID, oProject.Number, this.nID);
			}

			oQuery = new SQLQuery("SELECT r.id, r.name, r.room_func_no, r.arcitect_no, r.user_room_no, r.description, oa.article_id AS oa_id, ps.id as ps_id, ps.*, " +
								  "a.responsibility, sub_parent.article_func_no as sub_parent_article_func_no, tender.locked as tender_lock, swapped_article.article_func_no as swapped_article_func_no, " +
							      "ret.type as equipment_type_code, occ.category_id AS equipment_list_category_id, occ.article_sub_category_id as article_sub_category_id, occ.classification_number as occ_classification_number " +
						   	  "FROM " + cQuery + " ps JOIN room r ON (r.id = ps.room_id) LEFT JOIN article a USING (article_id) " +
								  "LEFT JOIN room_equipment_type ret ON (r.id=ret.room_id AND ps.equipment_list_type_id=ret.equipment_list_type_id) " +
								  "LEFT JOIN occurrence occ ON (ps.id = occ.occurrence_id) " +
							  "LEFT JOIN tender ON ps.tender_id=tender.tender_id " +
							  "LEFT JOIN (SELECT DISTINCT article_id, tender_id FROM offered_article) as oa ON (ps.article_id=oa.article_id AND oa.tender_id=ps.tender_id) " +
							  "LEFT JOIN article sub_parent ON (ps.sub_article_parent_id = sub_parent.article_id) " +
							  "LEFT JOIN article swapped_article ON (ps.original_article_id = swapped_article.article_id) " +
							      "WHERE ps.article_id = ? " +
							      "ORDER BY r.room_func_no ", aQueryReplaceTokens);

			if(!oQuery.Success)
			{
				oQuery.Close();
				return new Array();
			}
			else
			{
				aRooms = new Array();
				while (!oQuery.EOF)
				{
					oRoom = new Room((int)oQuery.FieldGetByName("id"), oProject, oQuery, false);
					oRoom.Name = DBFunctions.FromDBToString(oQuery.FieldGetByName("name"));
					oRoom.RoomFunctionNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("room_func_no"));
					oRoom.ArcitectNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("arcitect_no"));
					oRoom.UserRoomNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("user_room_no"));
					oRoom.Description = DBFunctions.FromDBToString(oQuery.FieldGetByName("description"));
					oRoomArticle = new RoomArticleOccurrence(this, oRoom, oProject.RoomPreferencesManager.EquipmentListTypeByID(oQuery.FieldGetIntByName("equipment_list_type_id")), oProject);

					// Create the room article occurrence object
					oRoomArticle.Load(oQuery);

					// Blue = 2, Grey = 3
					if (oRoomArticle.StatusIndex == 2 && oQuery.FieldGetByName("oa_id") != __Usual._NIL)
					{
						oRoomArticle.StatusIndex = 3; // Alive and offered
					}
					
					// Task 2.217 : When a quantity of 0 is selected for a specification still having blue status this item should not be rendered since no placement information exist according to the user's instructions.
					if (oQuery.FieldGetByName("quantity_id") == __Usual._NIL && oRoomArticle.StatusIndex==2) 
					{
						// The skip needs its own Skip before continue, otherwise the loop would
						// read the same row forever.
						oQuery.Skip(1);
						continue; 
					}
					
					Functions.AAdd(aRooms, oRoomArticle);
					
					oQuery.Skip(1);
				}
			}
			oQuery.Close();

			return aRooms;
		}

		/// <summary>
		/// The save.
		/// </summary>
		/// <returns>The <see cref="bool"/></returns>
		public override bool Save()
		{
			string cItems = "";
			string cQuestionMarks = "";
			SQLQuery oQuery;
			Array aValues, aValueTypes;
			cItems = "(tender_id, name, price, price_comment, price_reference, responsibility, budget_group, bip, nkkn_group, spesification_note, to_be_drawn, ns3420_code, ns3420_text, ns3420_revision, ns3420_sub_text, ns3420_runno, level_id, bim_id, parent_id, child_number)";
			aValues = new Array(nTenderLevelID, cName, this.Price, this.PriceComment, this.PriceReference, 
								this.Responsibility, this.cBudgetGroup, this.lBIP, this.cNKKNGroupID, this.cNote, 
								this.lToBeDrawn, this.cNS3420Code, this.cNS3420Text, this.cNS3420Version, this.cNS3420SubText, 
								this.nNS3420PostNo, this.nArticleFuncLevelID, this.cBimID, this.nParentId, this.cChildNumber);

			// Each flag lines up by position with the value of the same index in aValues and the
			// column of the same index in cItems. Adding, removing or reordering a column means
			// changing all three lists together.
			aValueTypes = new Array(true, true, false, true, true, true, true, true, true, true, 
									false, true, true, true, true, true, false, true, true, true);

			// Builds one placeholder per value type. With 20 types this repeats "?, " 19 times and
			// appends "?)", so the list always has as many markers as aValues has entries.
			cQuestionMarks = "(" + string.Concat(Enumerable.Repeat("?, ", (int)Functions.ALen(aValueTypes) - 1)) + "?)";

			// Delete
			if(this.lDeleted)
			{
				oQuery = new SQLQuery("DELETE FROM article WHERE article_id=?", new Array(nID));
				bool lQuerySuccess = oQuery.Success;
				oQuery.Close();
				if(!lQuerySuccess) 
				{
					// If the DELETE fails, the deleted flag is cleared, so the object counts as
					// live again and a later save will not try the delete a second time without
					// being asked.
					this.lDeleted = false;
					return false;
				}
			}
			else 
			{
				// New
				if(this.lNew)
				{							 
					// The database assigns article_func_no and child_number on insert. RETURNING
					// brings them back so this object shows the stored values without a second
					// read.
					oQuery = new SQLQuery(string.Format("INSERT INTO article {0} VALUES {1} RETURNING article_id, article_func_no, child_number", cItems, cQuestionMarks), aValues, aValueTypes);
					if (!oQuery.Success)
					{
						oQuery.Close();
						return false;
					}
					else
					{
						nID = (int)oQuery.FieldGetByName("article_id");
						cArticleNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("article_func_no"));
						cChildNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("child_number")); // Task 2.176 : Reflect child number to caller object.
						
						oQuery.Close();
						// This runs after Close and after nID has been set from the insert,
						// because GetLastChanged runs its own query keyed on nID.
						this.GetLastChanged();
					}

					
				}
				// Changed
				else if (this.lHasChanged)
				{
					// An article the user may not edit still saves its note. The column list,
					// values, types and placeholders are all swapped for that one field, so the
					// UPDATE touches nothing else.
					if (!Editable) 
					{
						cItems = "spesification_note";
						aValues = new Array(this.cNote);
						aValueTypes = new Array(true);
						cQuestionMarks = "?";
					}
					
					// The column list and the placeholder list are both written in brackets, so
					// this is a row assignment of all columns at once. The non-editable case
					// writes a single column against a single "?".
					string cQuery = $"UPDATE article SET {cItems} = {cQuestionMarks} WHERE article_id = ? RETURNING article_func_no, child_number";
					
					// The article id is added last so it fills the WHERE placeholder after all the
					// SET values, and its type flag is added to keep the two arrays the same
					// length.
					Functions.AAdd(aValues, this.ID);
					Functions.AAdd(aValueTypes, false);

					oQuery = new SQLQuery(cQuery, aValues, aValueTypes);

					if (!oQuery.Success)
					{
						oQuery.Close();
						
						return false;
					}
					else
					{
						// Task 2.222 : Replace moving of entire package between database with a return of the necessary
						// data from the database.
						if (!oQuery.EOF)
						{
							cArticleNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("article_func_no"));
							cChildNumber = DBFunctions.FromDBToString(oQuery.FieldGetByName("child_number"));
						}
						oQuery.Close();
						
						this.GetLastChanged();
					}
				}
			}
			// These flags are reset only on success. Every failure path returns early and leaves
			// them set, so the caller can try the save again.
			this.lNew = false;
			this.lHasChanged = false;
			this.lDeleted = false;
			return true;
		}

		/// <summary>
		/// The tab window updated by other user.
		/// </summary>
		/// <param name="args">The args<see cref="__Usual[]"/></param>
		/// <returns>The <see cref="string"/></returns>
		public override string TabWindowUpdatedByOtherUser(params __Usual[] args)
		{
			SQLQuery oQuery;
			string cUser = "";

			oQuery = new SQLQuery("SELECT username, time FROM log_article WHERE article_id = ? ORDER BY time DESC LIMIT 1", new Array(this.nID));

			if (!oQuery.Success)
			{
				oQuery.Close();
				return "";
			}

			cUser = "";
			DateTime tTime = default(DateTime);
			if (!oQuery.EOF)
			{
				tTime = oQuery.FieldGetDateTimeByName("time");
				cUser = DBFunctions.FromDBToString(oQuery.FieldGetByName("username"));
			}

			oQuery.Close();

			// Returns the user only when the latest log entry is strictly newer than the change
			// time this object last read; CompareTo gives 1 only for later. With no log rows tTime
			// stays at DateTime's default, which is never later, so the result is empty.
			if (tTime.CompareTo(oChangedDateTime) == 1)
			{
				return cUser;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Gets or sets the child number.
		/// </summary>
		public virtual string ChildNumber
		{
			get {return cChildNumber;}
			set
			{
				if(cChildNumber != value)
				{
					this.lHasChanged = true;
					cChildNumber = value;

				}
			}
		}
		
		/// <summary>
		/// Gets the child articles count.
		/// </summary>
		public virtual int ChildArticlesCount
		{
			get
			{
				int nCount = 0;
				SQLQuery oQuery = new SQLQuery("SELECT count(*) AS children_count FROM article WHERE parent_id = ?", new Array(this.ID), false);

				if (oQuery.Success)
				{
					nCount = oQuery.FieldGetIntByName("children_count");
				}
				
				oQuery.Close();

				return nCount;
			}
		}

		/// <summary>
		/// Gets or sets the parent article.
		/// </summary>
		public virtual Article ParentArticle
		{
			get 
			{ 
				// A parent id of 0 means there is no parent. Otherwise the parent is loaded lazily
				// on first access and then kept.
				if(Empty(nParentId))
				{
					return null;
				}
				else 
				{
					if(Empty(oParentArticle))
					{
						oParentArticle = new Article(nParentId,oProject,null,true);
					}
					return oParentArticle;
				}
			}
			set
			{
				// Clearing or changing the parent also clears the child number, so the database
				// can give a new one on the next save.
				if (Empty(value))
				{
					if(this.nParentId != 0)
					{
						this.nParentId = 0 ;
						oParentArticle = null;
						this.cChildNumber = string.Empty;
						this.lHasChanged = true;
					}
				}
				else
				{
					if(this.nParentId != value.ID)
					{
						this.nParentId = value.ID;
						oParentArticle = value;
						this.cChildNumber = string.Empty;
						this.lHasChanged = true;
					}
				}
			}  
		}
		
		/// <summary>
		/// The is descendant.
		/// </summary>
		/// <param name="oArticle">The o article<see cref="Article"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public bool IsDescendant(Article oArticle) 
		{ 
			if(Empty(oArticle)) 
				return false;
			
			// This reads the article_children table, which is expected to hold every ancestor pair
			// and not only direct parents.
			SQLQuery oQuery = new SQLQuery("SELECT count(*) FROM article_children WHERE parent_id = ? and child_id = ?", new Array(this.ID,oArticle.ID));
			bool lResult = false;
			if (oQuery.Success) 
			{
                lResult = oQuery.FieldGetIntByName("count") > 0;
			}
			oQuery.Close();
					
			return lResult; 
		}
		
	}
}
