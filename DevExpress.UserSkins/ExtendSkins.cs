namespace DevExpress.UserSkins {
    public class ExtendSkins {
        public ExtendSkins() { }
        /// <summary>
        /// Each getter returns a new two-element array: index 0 is the display name, index 1 the
        /// resource prefix.
        /// </summary>
        public string[] SkinInfo1 {
        // The prefix is the lowercased name followed by a dot.
        get { return new string[2] { "Springtime", "springtime." }; }
        }

        public string[] SkinInfo2 {
        get { return new string[2] { "Valentine", "valentine." }; }
        }

        public string[] SkinInfo3 {
        get { return new string[2] { "Pumpkin", "pumpkin." }; }
        }

        public string[] SkinInfo4 {
        get { return new string[2] { "Xmas 2008 Blue", "xmas 2008 blue." }; }
        }

        public string[] SkinInfo5 {
        get { return new string[2] { "Summer 2008", "summer 2008." }; }
        }

        public string[] SkinInfo6 {
        get { return new string[2] { "Whiteprint", "whiteprint." }; }
        }
    }
}
