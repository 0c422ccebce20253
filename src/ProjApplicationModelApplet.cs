/*
 * Drives a modal editor for one project model. InitView loads the model, builds its characteristic
 * list when it is new, registers it in the component list under ProjectModelID and opens the page;
 * InitialLoad then applies read-only and access-right settings to the controls. Option models are
 * added, edited and removed in memory against the main model's Options collection, with removals
 * parked in a separate DeletedOptions collection. Nothing reaches storage until SaveData runs the
 * deletes and the add or update inside one "ModelUpdate" transaction. Next and previous buttons
 * walk an '@'-separated key list kept in state and reload the same component in place, while flags
 * and keys survive between requests through the SaveStateSettings and RetrieveStateSettings pair.
 */
using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Search;
using Welririx.Core.Search.Results;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR;
using Welririx.CDR.Project;

namespace Welririx.CDR.Project
{
    /// <summary>
    ///   Applet to Viewer ProjectModel* 
    /// </summary>
    public class ProjApplicationModelApplet : ChildVisualApplet
    {
        #region  Declarations / Properties

        // Id of ModelGrid series control
        private const string OptionsGridID = "OptionsGrid";        
        /// <summary>
        /// Control ids looked up through FindControl; the save button is hidden when the view is
        /// read-only.
        /// </summary>
        private const string SaveButtonID = "btnSave";
        private const string NextButtonID = "btnNext";
        private const string PrevButtonID = "btnPrev";
        private const string SpacerButtonID = "btnSpacer";
        /// <summary>
        /// Component-list id of the collection that OnDeleteOption fills and SaveData deletes from;
        /// it exists only after the first delete, so readers must allow for it being absent.
        /// </summary>
        private const string DeletedOptionsID = "DeletedOptions";

        // ComponentList ids
        private const string ProjectModelID = "ProjectModel";

        // StateValue ids
        private const string IsAddDialogSVID = "IsAddDialog";
        /// <summary>
        /// Keys under which SaveStateSettings persists the add flag, the application key and the
        /// next temporary option key between requests.
        /// </summary>
        private const string ProjectApplicationKeySVID = "ProjectApplicationKey";
        private const string TempOptionKeySVID = "TempOptionKey";
        /// <summary>
        /// State key for the read-only bool that InitView sets, SetDefaultValues resets to false,
        /// and InitialLoad and SetOptionGridAccess read with an unboxing cast.
        /// </summary>
        private const string IsReadOnly = "IsReadOnly";

        // Component Class Names
        private const string ModelCharacteristicTypeCollectionClass = "Welririx.CDR.Project.ModelCharacteristicTypeCollection";
        /// <summary>
        /// Class names passed to ServerApplication.NewComponent to create the business components
        /// used below.
        /// </summary>
        private const string ProjectModelCharacteristicClass = "Welririx.CDR.Project.ProjectModelCharacteristic";
        private const string ProjectModelClass = "Welririx.CDR.Project.ProjectModel";
        private const string ProjectModelCollectionClass = "Welririx.CDR.Project.ProjectModelCollection";

        // Applet monikers
        private const string OptionModelAddAppletMoniker = "Welririx.CDR.Project.ProjApplicationOptionApplet";
        /// <summary>
        /// Both monikers name the same applet class, so add and edit are told apart only by the
        /// arguments and close callback passed in OnNewOption and OnEditOption.
        /// </summary>
        private const string OptionModelEditAppletMoniker = "Welririx.CDR.Project.ProjApplicationOptionApplet";
        /// <summary>
        /// State keys for the application type and status code that InitView captures and
        /// SetOptionGridAccess uses to build access-right paths.
        /// </summary>
        private const string AppType = "AppType";
        private const string AppStatus = "AppStatus";

        // Size of the modal window
        private const int WindowHeight = 600;
        /// <summary>
        /// Passed to OpenModalWindow in InitView as the width and then the height.
        /// </summary>
        private const int WindowWidth = 640;

        /// <summary>
        /// State key for the '@'-joined list of model keys used by next/previous navigation.
        /// </summary>
        private const string ViewModels = "ViewModels";
        private const string SaveButtonRule = "SaveData";
        private const string SaveButtonTextID = "SaveButtonText";

        protected string SessionPopupSource
        {
            // Session key scoped to this applet instance by its InstanceId;
            // ModelCloseButtonClicked removes that entry when the view closes.
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        /// <summary>
        /// Wraps the ViewModels state value and reads an absent value as an empty string, so
        /// callers can Split it without a null check.
        /// </summary>
        protected string ProjModels
        {
            get
            {
                if (GetStateValue(ViewModels) == null)
                {
                    return "";
                }
                return GetStateValue(ViewModels).ToString();
            }

            set
            {
                //Store the number of Models on which next and previous actions are to performed.
                this.SaveStateValue(ViewModels, value);
            }
        }

        /// <summary>
        /// True when the dialog creates a new model and false when it edits one; set by InitView,
        /// carried through state, and read by SaveData to choose between Add and Update.
        /// </summary>
        private bool isAddDialog = false;

        # endregion


        /// <summary>
        /// Function to set the rights of the grid
        /// by hiding or disabling the access on the controls
        /// </summary>
        private Result SetOptionGridAccess(string ApplicationType, string ApplicationStatus)
        {
            Result retVal = Result.Success;

            try
            {
                // Both controls must be found; if either is missing the method changes nothing and
                // returns Success.
                Grid opGrid = (Grid)FindControl(OptionsGridID);
                GroupBox opGroupBox = (GroupBox)FindControl("OptionsGroupBox");

                if ((opGrid != null) && (opGroupBox != null))
                {
                   // Each right is checked against two paths, one built from the application type
                   // and one ending in the status code, so type "X" and status "Y" produce
                   // ".../Application Types/X/..." and ".../Status/Y".
                   bool accessOption =
                    CurrentUser.HaveAccRight("CDR/Project/Application Types/" + ApplicationType + "/Application/View Application/View Models/View Options/View Options",
                     "CDR/Project/Status Codes/Application/View Application/View Models/View Options/View/Status/" + ApplicationStatus);

                    // Rights here only switch features on; a denied right leaves the current
                    // setting of the group box or grid untouched.
                    if (accessOption)
                        opGroupBox.Visible = true;  

                    //If the project model is read only then set the buttons not visible
                    if ((bool)GetStateValue(IsReadOnly))
                    {
                        // Read-only mode overrides every add, update and delete right, so those
                        // checks are skipped; the view right above still applies.
                        opGrid.CanAdd = false;
                        opGrid.CanEdit = false;
                        opGrid.CanDelete = false;

                        return retVal;
                    }

                    accessOption =
                     CurrentUser.HaveAccRight("CDR/Project/Application Types/" + ApplicationType + "/Application/View Application/View Models/View Options/Add",
                     "CDR/Project/Status Codes/Application/View Application/View Models/View Options/Add/Status/" + ApplicationStatus);
                    if (accessOption)
                        opGrid.CanAdd = true;

                    accessOption =
                     CurrentUser.HaveAccRight("CDR/Project/Application Types/" + ApplicationType + "/Application/View Application/View Models/View Options/Update",
                     "CDR/Project/Status Codes/Application/View Application/View Models/View Options/Update/Status/" + ApplicationStatus);
                    if (accessOption)
                        opGrid.CanEdit = true;

                    accessOption =
                     CurrentUser.HaveAccRight("CDR/Project/Application Types/" + ApplicationType + "/Application/View Application/View Models/View Options/Delete",
                     "CDR/Project/Status Codes/Application/View Application/View Models/View Options/Delete/Status/" + ApplicationStatus);

                    if (accessOption)
                        opGrid.CanDelete = true;   
                }
            }
            catch (Exception e)
            {
                // Failures are shown in an error box but not added to the result, so the caller
                // still receives Success.
                OpenErrorBox(e);
            }

            return retVal;
        }

        /// <summary>
        /// Function to initialize the applet for ApplicationModel based on the
        /// different flags provided by the calling applet
        /// </summary>
        public Result InitView(bool isAddDialog, int projectApplicationKey, int projectModelKey)
        {
            // Opens an editable view and leaves whatever navigation list is already in state.
            return InitView(isAddDialog, false, projectApplicationKey, projectModelKey);
        }

        /// <summary>
        /// Variant that also records the keys for next/previous navigation before opening an
        /// editable view.
        /// </summary>
        public Result InitView(bool isAddDialog, int projectApplicationKey, int projectModelKey, ArrayList models)
        {
            string modelList = "";
            int i = 0;
            // Joins the keys with '@', so [101, 205, 307] becomes "101@205@307"; an empty list
            // stores an empty string.
            for (i = 0; i < models.Count; i++)
            {
                if (i > 0)
                {
                    modelList = modelList + "@";
                }
                modelList = modelList + models[i];
            }

            ProjModels = modelList;

            return InitView(isAddDialog, false, projectApplicationKey, projectModelKey);
        }

        /// <summary>
        /// Function to initialize the applet for ApplicationModel based on the
        /// different flags provided by the calling applet
        /// </summary>
        public Result InitView(bool isAddDialog, bool isReadOnly, int projectApplicationKey, int projectModelKey)
        {
            Result retVal = Result.Success;

            // These fields live only in this instance until SaveStateSettings copies them into
            // state for later requests.
            this.projectApplicationKey = projectApplicationKey;
            this.isAddDialog = isAddDialog;

            //seting the isReadOnly state value
            SaveStateValue(IsReadOnly, isReadOnly);

            //Loading the Project Model
            IProjectModel projModel = (IProjectModel)ServerApplication.NewComponent(ProjectModelClass, null, CurrentUser);
            // The model is loaded by key in both modes, and AppType and AppStatus are saved from
            // the application loaded with it only when that load succeeds.
            projModel.ProjectModelKey = projectModelKey;
            retVal += projModel.LoadByKey();

            if (retVal.IsSuccess)
            {
                this.SaveStateValue(AppType, projModel.ProjectApplication.ApplicationType.ApplicationType);
                this.SaveStateValue(AppStatus, projModel.ProjectApplication.ProjectApplicationStatus.Code);
            }

            //Load the model characteristics if we are not calling
            //the add model from the Project Model Editor screen
            if (isAddDialog == true)
            {
                // For a new model the application is reloaded from the caller's key and the model
                // is typed as Home; the application's characteristic group then selects which
                // characteristic types are offered.
                projModel.ProjectApplication.ProjectApplicationKey = projectApplicationKey;
                retVal += projModel.ProjectApplication.LoadByKey();
                projModel.ModelType = ModelType.Home;

                IModelCharacteristicTypeCollection modelCharTypeColl = (IModelCharacteristicTypeCollection)ServerApplication.NewComponent(ModelCharacteristicTypeCollectionClass,
                    null, CurrentUser);
                modelCharTypeColl.ModelHomeCharacteristicGroup = projModel.ProjectApplication.ModelCharacteristicGroup.Code;

                retVal += modelCharTypeColl.LoadByModelType(true);

                // Temporary characteristic keys start at 2 and rise by one per type, so three
                // types get keys 2, 3 and 4.
                int i = 2;                
                foreach (IModelCharacteristicType modelCharType in modelCharTypeColl)
                {
                    IProjectModelCharacteristic projModelChar = (IProjectModelCharacteristic)ServerApplication.NewComponent(ProjectModelCharacteristicClass,
                        null, CurrentUser);
                    projModelChar.ModelCharacteristicType.ModelCharacteristicTypeKey = modelCharType.ModelCharacteristicTypeKey;
                    projModelChar.ModelCharacteristicType.LoadByKey();

                    //Temporary unique key to avoid duplicate keys in the collection
                    projModelChar.ProjectModelCharacteristicKey = i;
                    i++;
                    retVal += projModel.ProjectModelCharacteristics.Add(projModelChar);
                }
               
            }                       

            // Every later handler finds the model through CompList.GetByID(ProjectModelID), so
            // this registration must happen before any of them run.
            AddComponent(projModel, ProjectModelID);

            //load modal window to edit the model
            string msg = "Model";
            // Starts from "Model" and lets LoadLocalString replace it through the ref parameter
            // with the "ModelTitle" string.
            LoadLocalString(ref msg, "ModelTitle");
            retVal += OpenModalWindow(PagePath + "/ProjApplicationModelPage.aspx", WindowWidth, WindowHeight, msg);
            return retVal;
        }       

        /// <summary>
        /// Overridden function to load initial values
        /// </summary>
        protected override Result InitialLoad()
        {
            Result retVal = Result.Success;

            // The page cast only gates the read-only branch: if the page is not a
            // ProjApplicationModelPage, nothing is hidden or disabled.
            ProjApplicationModelPage page = VContext.Page as ProjApplicationModelPage;

            //If the project model is read only then set the buttons not visible
            if ((bool)GetStateValue(IsReadOnly))
            {
                if (page != null)
                {
                    // Each control is looked up by id and skipped if it is missing.
                    Button btnSave = (Button)FindControl(SaveButtonID);
                    if (btnSave != null)
                    {
                        btnSave.Visible = false;
                    }

                    EditBox modeltitleEditBox = (EditBox)FindControl("ModelTitleEditBox");
                    if (modeltitleEditBox != null)
                    {
                        modeltitleEditBox.Enabled = false;
                    }

                    Grid characteristicsGrid = (Grid)FindControl("CharacteristicsGrid");
                    if (characteristicsGrid != null)
                    {
                        characteristicsGrid.CanEdit = false;
                    }

                    HTMLComments htmlComments = (HTMLComments)FindControl("HTMLComments");
                    if (htmlComments != null)
                    {
                        htmlComments.Enabled = false;
                    }

                    // Disables the title box once more through the page's own field, which needs
                    // no lookup.
                    page.ModelTitleEditBoxControl.Enabled = false;
                }
            }

            // Runs after the read-only branch and before base.InitialLoad, using the AppType and
            // AppStatus values InitView saved.
            retVal += SetOptionGridAccess((string)GetStateValue(AppType), (string)GetStateValue(AppStatus));

            retVal += base.InitialLoad();
            return retVal;
        }

        /// <summary>
        /// Overridden function to set default values
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result retVal = Result.Success;
            // Base defaults run twice around clearing CompList, and both the clear and the second
            // pass happen only if the previous step succeeded.
            retVal = base.SetDefaultValues();
            //remove all components loaded into the CompList
            if (retVal.IsSuccess)
            {
                CompList.Clear();
            }

            if (retVal.IsSuccess)
            {
                retVal = base.SetDefaultValues();
            }

            //set ifReadOnly to be false
            SaveStateValue(IsReadOnly, false);

            // By this point IsReadOnly has been reset to false, whether or not the base calls
            // succeeded.
            return retVal;
        }

        #region "State Services"
        /// <summary>
        /// Restores the fields written by SaveStateSettings only when the base retrieval succeeds;
        /// the unboxing casts need all three values to be present in state.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            Result retVal = base.RetrieveStateSettings();

            if (retVal.IsSuccess)
            {
                //Get the values from the StateValue
                isAddDialog = (bool)this.GetStateValue(IsAddDialogSVID);
                this.projectApplicationKey = (int)this.GetStateValue(ProjectApplicationKeySVID);
                this.tempOptionKey = (int)this.GetStateValue(TempOptionKeySVID);
            }

            return retVal;
        }

        /// <summary>
        /// Writes the add flag, application key and next temporary option key on every save,
        /// whatever the value of final.
        /// </summary>
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);

            this.SaveStateValue(IsAddDialogSVID, isAddDialog);
            this.SaveStateValue(ProjectApplicationKeySVID, projectApplicationKey);
            this.SaveStateValue(TempOptionKeySVID, tempOptionKey);

        }

        /// <summary>
        /// Clears every state key this applet writes, including those stored directly by InitView
        /// and ProjModels, not only the three backed by fields.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            this.ClearStateValue(IsAddDialogSVID);
            this.ClearStateValue(ProjectApplicationKeySVID);
            this.ClearStateValue(TempOptionKeySVID);
            this.ClearStateValue(IsReadOnly);

            this.ClearStateValue(AppType);
            this.ClearStateValue(AppStatus);

            this.ClearStateValue(ViewModels);
        }
        #endregion

        /// <summary>
        /// Stays -1 until InitView supplies the key of the application that the model belongs to.
        /// </summary>
        private int projectApplicationKey = -1;
        /// <summary>
        /// Next temporary key for a new option; it starts at 2, grows by one per OnNewOption call
        /// and is persisted so keys stay distinct across requests.
        /// </summary>
        private int tempOptionKey = 2;

        private Result LocalizePageStrings(ProjApplicationModelPage viewerPage)
        {
            Result retVal = Result.Success;
            return retVal;
        }

        #region Control event functions

        /// <summary>
        /// Function to handle the save button
        /// </summary>
        public Result SaveData()
        {
            Result retVal = Result.Success;

            // Stays -1 unless Add or Update is reached, and is passed back only when the whole
            // save succeeds.
            int projectModelKey = -1;
            IProjectModel currProjectModel = (IProjectModel)CompList.GetByID(ProjectModelID);
            // Set before the transaction starts, so validation, Add and Update all run with
            // recursive collection processing on.
            currProjectModel.ProcessCollectionsRecursively = true;

            try
            {
                retVal += currProjectModel.BeginTransaction("ModelUpdate");
                if (retVal.IsSuccess)
                {
                    //Case of new update we validate against the same modeltype
                    //Because the retrival of modeltype from viewer page is not possible
                    //we modify the same in the validation function
                    //It is defaulted to 1
                    int currModelKey = 1;
                    if (isAddDialog == false)
                    {
                        currModelKey = currProjectModel.ProjectModelKey;
                    }
                    // Plain assignment: the validation result replaces retVal, which is still
                    // Success at this point, and isAddDialog tells the validator which case
                    // applies.
                    retVal = currProjectModel.ValidateProjectModelForAddOrUpdate(projectApplicationKey, currModelKey,
                        isAddDialog);

                }

                if (retVal.IsSuccess)
                {
                    //Deleting all the models that are marked for deletion
                    IProjectModelCollection deletedModels = (IProjectModelCollection)CompList.GetByID(DeletedOptionsID);

                    // Options removed in OnDeleteOption are deleted first, within the same
                    // ModelUpdate transaction; the collection is absent if nothing was removed.
                    if (deletedModels != null)
                    {
                        foreach (IProjectModel deleteModel in (IEnumerable)deletedModels)
                        {
                            retVal += deleteModel.DeleteModel();
                        }
                    }

                    //Adding if it is a add dialog 
                    if (isAddDialog == true)
                    {
                        retVal += currProjectModel.Add();
                        projectModelKey = (int)currProjectModel.PrimaryKey;
                    }
                    else //Updating
                    {
                        retVal += currProjectModel.Update();
                        projectModelKey = (int)currProjectModel.PrimaryKey;
                    }
                }

                // A failure from the begin, validation, delete, add or update steps leads to a
                // rollback instead of a commit.
                if (retVal.IsSuccess)
                {
                    retVal += currProjectModel.CommitTransaction("ModelUpdate");
                }
                else
                {
                    retVal += currProjectModel.RollBackTransaction("ModelUpdate");
                }
            }
            catch (Exception e)
            {
                // The exception path rolls back as well and reports the exception in an error box.
                retVal += currProjectModel.RollBackTransaction("ModelUpdate");
                OpenErrorBox(e);

            }

            //If it was successful then close the modal window
            if (retVal.IsSuccess)
            {
                // On success the modal view closes with true and the saved model's key, which
                // after Add is the newly assigned key.
                retVal += CloseModalView(true,projectModelKey);
            }

            return retVal;
        }

        /// <summary>
        /// Function to handle the New button in the option grid 
        /// It launches the option addition applet based on the 
        /// Model Type of the current model and the application key
        /// </summary>
        public Result OnNewOption()
        {
            Result retVal = Result.Success;

            //Get the current Model
            IProjectModel currProjectModel = (IProjectModel)CompList.GetByID(ProjectModelID);

            //Create a Model list from the pick list
            IProjectModelCollection optionModels = (IProjectModelCollection)ServerApplication.NewComponent(ProjectModelCollectionClass,
                null, CurrentUser);

            // Create a new options models
            IProjectModel newOptionModel = (IProjectModel)ServerApplication.NewComponent(ProjectModelClass,
                                                        null, CurrentUser);

            //Increment the optionkey by 1
            newOptionModel.ProjectModelKey = tempOptionKey;
            // The new option takes the current temporary key, 2 on the first call and 3 on the
            // next, so unsaved options don't share keys in the Options collection.
            tempOptionKey = tempOptionKey + 1;

            retVal += newOptionModel.LoadByKey();

            // The option is tied to the main model as its base and to the same application, which
            // is then reloaded.
            newOptionModel.BaseModel = currProjectModel;
            newOptionModel.ProjectApplication = currProjectModel.ProjectApplication;
            retVal += newOptionModel.ProjectApplication.LoadByKey();

            newOptionModel.ModelType = ModelType.Option;
            newOptionModel.ProcessCollectionsRecursively = true;

            //Prepare a list of existing options
            foreach (IProjectModel projModel in (IEnumerable)currProjectModel.Options)
            {
                // The child applet receives a separate collection holding the existing options.
                // Its first argument is true, unlike in OnEditOption, and OnOptionAddDialogClose
                // refreshes the grid when it closes.
                optionModels.Add(projModel);
            }
            //Call the option addition applet
            retVal += CallChildApplet(OptionModelAddAppletMoniker, new EventDelegate(OnOptionAddDialogClose),
                                                        new object[]{true,false,newOptionModel,optionModels});

            return retVal;
        }

        /// <summary>
        /// Function to handle the edit option of the option grid
        /// </summary>
        public Result OnEditOption(object optionKey)
        {
            Result retVal = Result.Success;

            IProjectModel currProjectModel = (IProjectModel)CompList.GetByID(ProjectModelID);
            IProjectModelCollection optionModels = (IProjectModelCollection)ServerApplication.NewComponent(ProjectModelCollectionClass,
                null, CurrentUser);
            IProjectModel editOptionModel = null;

            // Splits the options into the one whose key matches optionKey, which must be a boxed
            // int, and the rest, which go to the child applet with it; with duplicate keys only
            // the last match is kept.
            foreach (IProjectModel projModel in (IEnumerable)currProjectModel.Options)
            {
                if (projModel.ProjectModelKey == (int)optionKey)
                {
                    editOptionModel = projModel;
                }
                else
                {
                    optionModels.Add(projModel);
                }
            }        

            retVal += editOptionModel.LoadByKey();

            //Call the option addition applet 
            retVal += CallChildApplet(OptionModelEditAppletMoniker, new EventDelegate(OnOptionEditDialogClose),
                new object[] { false, false, editOptionModel, optionModels });

            return retVal;
        }

        /// <summary>
        /// Function to handle the delete option
        /// </summary>
        public Result OnDeleteOption()
        {
            Result retVal = Result.Success;

            IProjectModel currProjectModel = (IProjectModel)CompList.GetByID(ProjectModelID);
            IProjectModelCollection deleteOptionModels = (IProjectModelCollection)CompList.GetByID(DeletedOptionsID);

            // The DeletedOptions collection is created and registered on the first delete and
            // reused after that, so SaveData sees every removal made since the dialog opened.
            if (deleteOptionModels == null)
            {
                deleteOptionModels = (IProjectModelCollection)ServerApplication.NewComponent(ProjectModelCollectionClass,
                    null, CurrentUser);
                AddComponent(deleteOptionModels, DeletedOptionsID);
            }

            GridState optionGrid = GetControlValue(OptionsGridID) as GridState;
            // Keys come from the grid's DeletedKeys list and are cast to int by the foreach.
            ArrayList keys = optionGrid.DeletedKeys;

            foreach (int modelKeyToRemove in keys)
            {
                IProjectModel modelToRemove = null;

                //Finding the model
                foreach (IProjectModel projModel in (IEnumerable)currProjectModel.Options)
                {
                    if (projModel.ProjectModelKey == modelKeyToRemove)
                    {
                        modelToRemove = projModel;
                        break;
                    }
                }

                //Removing it from current and adding it to the delete collection
                retVal += currProjectModel.Options.Remove(modelToRemove);
                retVal += deleteOptionModels.Add(modelToRemove);
            }

            // One refresh after all removals updates the option grid.
            optionGrid.Refresh(true);
            return retVal;
        }

        /// <summary>
        /// Function that is called when the child applet is closed
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public Result OnOptionAddDialogClose(params Object[] args)
        {
            Result retVal = Result.Success;

            //Refresh the grid
            GridState optionGrid = GetControlValue(OptionsGridID) as GridState;
            // The args returned by the dialog are ignored; only the option grid is refreshed.
            optionGrid.Refresh(true);
           
            return retVal;
        }

        /// <summary>
        /// Function that is called when the child applet is closed
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public Result OnOptionEditDialogClose(params Object[] args)
        {
            Result retVal = Result.Success;

            //Refresh the grid
            GridState optionGrid = GetControlValue(OptionsGridID) as GridState;
            // Same as the add callback: the args are ignored and the option grid is refreshed.
            optionGrid.Refresh(true);

            return retVal;
        }

        /// <summary>
        /// Function that returns the result of adding a model to the grid. 
        /// The model is added to the option models in the component list
        /// </summary>
        /// <param name="optionModel"></param>
        public Result AddOptionModel(IProjectModel optionModel)
        {
            Result retVal = Result.Success;

            IProjectModel currProjectModel = (IProjectModel)CompList.GetByID(ProjectModelID);
            // Appends the option to the main model's Options in memory; nothing is written until
            // SaveData runs.
            retVal = currProjectModel.Options.Add(optionModel);

            return retVal;
        }

        /// <summary>
        /// Function that returns the result of updating a model to the grid.
        /// The Update is made to the option models in the component list
        /// </summary>
        /// <param name="optionModel"></param>
        public Result UpdateOptionModel(IProjectModel optionModel)
        {
            Result retVal = Result.Success;

            IProjectModel currProjectModel = (IProjectModel)CompList.GetByID(ProjectModelID);

            // i tracks the position of currModel because CopyFrom is applied through the indexer;
            // if no key matches, nothing is copied and Success is returned.
            int i = 0;
            foreach (IProjectModel currModel in (IEnumerable)currProjectModel.Options)
            {
                if (currModel.ProjectModelKey == optionModel.ProjectModelKey)
                {
                    retVal += currProjectModel.Options[i].CopyFrom(optionModel);
                    break;
                }

                i++;
            }

            return retVal;
        }

        public Result ModelNextButtonClicked()
        {
            Result retVal = Result.Success;

            if (GetStateValue(ViewModels) != null)
            {
                // ProjModels holds keys joined by '@' by the four-argument InitView, and each
                // entry must parse as an int.
                string[] modelList = ProjModels.Split(new char[] { '@' });

                IProjectModel projModel = (IProjectModel)CompList.GetByID(ProjectModelID);
                bool searchDone = false;

                if (projModel != null && modelList != null)
                {
                    int modelKey = 0;
                    // Finds the current key in the list and stops after the first match; if the
                    // key is not listed nothing changes. For "101@205@307" with current key 205,
                    // Next loads 307, and at 307 a message reports there is no next model.
                    for (int i = 0; i < modelList.Length && (!searchDone); i++)
                    {
                        modelKey = Int32.Parse(modelList[i]);

                        if (projModel.ProjectModelKey == modelKey)
                        {
                            if (i < (modelList.Length - 1))
                            {
                                int sizeCharctrs;

                                // Get the next model key and set the current key to it's value
                                sizeCharctrs = projModel.ProjectModelCharacteristics.Count;
                                modelKey = Int32.Parse(modelList[(i + 1)]);

                                //Associate the selected ProjectModelKey.
                                projModel.ProjectModelKey = modelKey;
                                // The same registered component is reused: its key is reassigned
                                // and reloaded, so CompList still finds it under ProjectModelID.
                                projModel.LoadByKey();

                                //Clear Characteristics grid data
                                GridState charsGridState = (GridState)GetControlValueContaining("CharacteristicsGrid");
                                if (charsGridState != null)
                                {
                                    // Both grids' data is cleared so they don't keep rows from the
                                    // previously shown model.
                                    charsGridState.ClearData();
                                }

                                //Clear options grid data
                                GridState grid = (GridState)GetControlValueContaining(OptionsGridID);
                                if (grid != null)
                                {
                                    grid.ClearData();
                                }
                            }
                            else
                            {
                                OpenMessageBox("LastRecord - No Next Model");
                            }

                            searchDone = true;
                        }
                    }
                }
            }

            return retVal;
        }

        public Result ModelPreviousButtonClicked()
        {
            Result retVal = Result.Success;

            if (GetStateValue(ViewModels) != null)
            {
                string[] modelList = ProjModels.Split(new char[] { '@' });

                // Get the previous model key and set the current key to it's value
                IProjectModel projModel = (IProjectModel)CompList.GetByID(ProjectModelID);
                bool searchDone = false;

                if (projModel != null && modelList != null)
                {
                    int modelKey = 0;
                    for (int i = 0; i < modelList.Length && (!searchDone); i++)
                    {
                        modelKey = Int32.Parse(modelList[i]);
                     
                        if (projModel.ProjectModelKey == modelKey)
                        { 
                            // Mirror of Next: at 205 in "101@205@307" it loads 101, and at the
                            // first entry it shows a message instead.
                            if (i > 0)
                            {
                                int sizeCharctrs;

                                // Get the previous model key and set the current key to it's value
                                sizeCharctrs = projModel.ProjectModelCharacteristics.Count;
                                modelKey = Int32.Parse(modelList[(i - 1)]);

                                projModel.ProjectModelKey = modelKey;
                                projModel.LoadByKey();

                                //Clear Characteristics grid data
                                GridState charsGridState = (GridState)GetControlValueContaining("CharacteristicsGrid");
                                if (charsGridState != null)
                                {
                                    charsGridState.ClearData();
                                }

                                //Clear options grid data
                                GridState grid = (GridState)GetControlValueContaining(OptionsGridID);
                                if (grid != null)
                                {
                                    grid.ClearData();
                                }
                            }
                            else
                            {
                                OpenMessageBox("First Record - No Previous Model");
                            }

                            searchDone = true;
                        }
                    }
                }
            }

            return retVal;
        }

        public Result ModelCloseButtonClicked()
        {
            Result retVal = Result.Success;

            IProjectModel projModel = (IProjectModel)CompList.GetByID(ProjectModelID);

            // The close result is a two-element array with the second slot left null.
            object[] objArr = new object[2];

            // Drops this instance's session entry before the view closes.
            VContext.Session.Remove(SessionPopupSource);

            // Carries the key of the model shown now, which after next/previous navigation can
            // differ from the key the view opened with.
            objArr[0] = projModel.ProjectModelKey;

            // Close View
            retVal = CloseView(objArr);

            return retVal;
        }

        #endregion

    }
}
