/*
 * Holds a PJL command text and a list of string values, both non-null on creation.
 */
using System;
using System.Collections.Generic;

namespace BRIDAZA.Entity
{
    public class PJLDATA
    {
        public String command = String.Empty;
        public List<string> data = new List<string>();
    }
}
