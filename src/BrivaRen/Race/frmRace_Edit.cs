namespace BrivaRen.Race
{
    /// <summary>
    /// Edits the race whose Races.autoinx is autoinxRace, with frmRace_Add's fields and checks;
    /// its texts and alerts are read under its own name.
    /// </summary>
    public class frmRace_Edit : frmRace_Add
    {
        public int autoinxRace
        {
            get { return autoinx; }
            set { autoinx = value; }
        }

        public frmRace_Edit()
        {
            Name = "frmRace_Edit";
            Text = "Edit Race";
        }
    }
}
