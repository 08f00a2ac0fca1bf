/*
 * Carries paging and sorting options for list calls and writes into a request parameter collection
 * only the options that differ from their defaults. A StartValue of 0 or less, a NumberToGet of
 * Int32.MaxValue and a ListOrder of None are each left out, so a caller that passes those values
 * adds no entries. SortOrderFromString maps lower-camel or upper-camel text to a SortOrder, and
 * AddToParameters maps it back to lower-camel text. For example, "TitleDesc" becomes TitleDesc and
 * is sent as "titleDesc".
 */
using System;
using System.Collections.Specialized;

using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
    /// <summary>
    /// Used as a parameter to tell the APIs the paramters to use to list the items
    /// </summary>
    [Serializable]
    public class ApiListParameters
    {
        #region Inner Classes

        /// <summary>
        /// None is 0 and means no sortOrder parameter is sent; the other members follow in
        /// declaration order from 1 to 16.
        /// </summary>
        public enum SortOrder
        {
            None = 0,
            CreateDesc,
            CreateAsc,
            ModifyDesc,
            ModifyAsc,
            TitleDesc,
            TitleAsc,
            BandwidthDesc,
            BandwidthAsc,
            ViewsDesc,
            ViewsAsc,
            DisplayTypeDesc,
            DisplayTypeAsc,
            MediaTypeDesc,
            MediaTypeAsc,
            AccessDesc,
            AccessAsc
        }

        #endregion

        #region Data Members

        private int _startValue;
        /// <summary>
        /// Int32.MaxValue acts as "no limit": only this exact value is omitted from the request.
        /// </summary>
        private int _numberToGet = Int32.MaxValue;
        private SortOrder _listOrder;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="startValue">The starting point to get items (1 based)</param>
        /// <param name="numberToGet">The number of items to get</param>
        /// <param name="listOrder">The sort order of the items</param>
        public ApiListParameters(int startValue, int numberToGet, SortOrder listOrder)
        {
            StartValue = startValue;
            NumberToGet = numberToGet;
            ListOrder = listOrder;
        }

        /// <summary>
        /// Unrecognised or null text falls through the switch in SortOrderFromString, so ListOrder
        /// becomes None and no sortOrder is sent.
        /// </summary>
        public ApiListParameters(int startValue, int numberToGet, string listOrder)
        {
            StartValue = startValue;
            NumberToGet = numberToGet;
            ListOrder = SortOrderFromString(listOrder);
        }

        #endregion

        #region Methods

		public void AddToParameters(NameValueCollection parameters)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			// Only positive starts are sent; for example, StartValue 11 with NumberToGet 10 adds
			// startValue=11 and numberToGet=10, while 0 or a negative value adds nothing.
			if (this.StartValue > 0)
			{
				parameters.Add("startValue", this.StartValue.ToString());
			}

			// Any other count, including 0 or a negative number, is sent unchanged.
			if (this.NumberToGet != Int32.MaxValue)
			{
				parameters.Add("numberToGet", this.NumberToGet.ToString());
			}

			if (this.ListOrder != SortOrder.None)
			{
				// Each named member except None has a case below; a ListOrder holding an undefined
				// number leaves nvOrder empty, and sortOrder is still added with empty text.
				string nvOrder = string.Empty;
				switch (this.ListOrder)
				{
					case ApiListParameters.SortOrder.ModifyAsc:
						nvOrder = "modifyAsc";
						break;
					case ApiListParameters.SortOrder.ModifyDesc:
						nvOrder = "modifyDesc";
						break;
					case ApiListParameters.SortOrder.TitleAsc:
						nvOrder = "titleAsc";
						break;
					case ApiListParameters.SortOrder.TitleDesc:
						nvOrder = "titleDesc";
						break;
					case ApiListParameters.SortOrder.CreateDesc:
						nvOrder = "createDesc";
						break;
					case ApiListParameters.SortOrder.CreateAsc:
						nvOrder = "createAsc";
						break;
					case ApiListParameters.SortOrder.BandwidthDesc:
						nvOrder = "bandwidthDesc";
						break;
					case ApiListParameters.SortOrder.BandwidthAsc:
						nvOrder = "bandwidthAsc";
						break;
					case ApiListParameters.SortOrder.ViewsDesc:
						nvOrder = "viewsDesc";
						break;
					case ApiListParameters.SortOrder.ViewsAsc:
						nvOrder = "viewsAsc";
						break;
					case ApiListParameters.SortOrder.DisplayTypeDesc:
						nvOrder = "displayTypeDesc";
						break;
					case ApiListParameters.SortOrder.DisplayTypeAsc:
						nvOrder = "displayTypeAsc";
						break;
					case ApiListParameters.SortOrder.MediaTypeDesc:
						nvOrder = "mediaTypeDesc";
						break;
					case ApiListParameters.SortOrder.MediaTypeAsc:
						nvOrder = "mediaTypeAsc";
						break;
					case ApiListParameters.SortOrder.AccessDesc:
						nvOrder = "accessDesc";
						break;
					case ApiListParameters.SortOrder.AccessAsc:
						nvOrder = "accessAsc";
						break;
				}
				// Add appends, so if the collection already has a sortOrder entry, the two values
				// are joined with a comma.
				parameters.Add("sortOrder", nvOrder);
			}
		}

        /// <summary>
        /// The match is case-sensitive and accepts only the exact lower-camel or upper-camel
        /// spelling; "MODIFYASC" or null returns None.
        /// </summary>
        public static ApiListParameters.SortOrder SortOrderFromString(string order)
        {
            ApiListParameters.SortOrder ret = ApiListParameters.SortOrder.None;
            switch (order)
            {
                case "modifyAsc":
                case "ModifyAsc":
                    ret = ApiListParameters.SortOrder.ModifyAsc;
                    break;
                case "modifyDesc":
                case "ModifyDesc":
                    ret = ApiListParameters.SortOrder.ModifyDesc;
                    break;
                case "titleAsc":
                case "TitleAsc":
                    ret = ApiListParameters.SortOrder.TitleAsc;
                    break;
                case "titleDesc":
                case "TitleDesc":
                    ret = ApiListParameters.SortOrder.TitleDesc;
                    break;
                case "createDesc":
                case "CreateDesc":
                    ret = ApiListParameters.SortOrder.CreateDesc;
                    break;
                case "createAsc":
                case "CreateAsc":
                    ret = ApiListParameters.SortOrder.CreateAsc;
                    break;
                case "bandwidthDesc":
                case "BandwidthDesc":
                    ret = ApiListParameters.SortOrder.BandwidthDesc;
                    break;
                case "bandwidthAsc":
                case "BandwidthAsc":
                    ret = ApiListParameters.SortOrder.BandwidthAsc;
                    break;
                case "viewsDesc":
                case "ViewsDesc":
                    ret = ApiListParameters.SortOrder.ViewsDesc;
                    break;
                case "viewsAsc":
                case "ViewsAsc":
                    ret = ApiListParameters.SortOrder.ViewsAsc;
                    break;
                case "displayTypeDesc":
                case "DisplayTypeDesc":
                    ret = ApiListParameters.SortOrder.DisplayTypeDesc;
                    break;
                case "displayTypeAsc":
                case "DisplayTypeAsc":
                    ret = ApiListParameters.SortOrder.DisplayTypeAsc;
                    break;
                case "mediaTypeDesc":
                case "MediaTypeDesc":
                    ret = ApiListParameters.SortOrder.MediaTypeDesc;
                    break;
                case "mediaTypeAsc":
                case "MediaTypeAsc":
                    ret = ApiListParameters.SortOrder.MediaTypeAsc;
                    break;
                case "accessDesc":
                case "AccessDesc":
                    ret = ApiListParameters.SortOrder.AccessDesc;
                    break;
                case "accessAsc":
                case "AccessAsc":
                    ret = ApiListParameters.SortOrder.AccessAsc;
                    break;

            }
            return ret;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The starting point to get items (1 based)
        /// </summary>
        public int StartValue
        {
            get { return _startValue; }
            set { _startValue = value; }
        }

        public int NumberToGet
        {
            get { return _numberToGet; }
            set { _numberToGet = value; }
        }

        public SortOrder ListOrder
        {
            get { return _listOrder; }
            set { _listOrder = value; }
        }

        #endregion
    }
}
