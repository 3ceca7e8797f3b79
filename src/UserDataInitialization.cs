/*
 * On Start, stamps the stored record with version 1.0.0 and the current time when no record has
 * been saved yet or its version differs.
 */
using UnityEngine;
using System;

public class UserDataInitialization : CustomMono {

    [RedNull]
    public UserDataController userDataController;

    void Start() {
        if(!userDataController.ExistUserData()) {
            WriteUserDataInfo();
        } else {
            // GetUserVersion loads the record itself, so this works whether or not
            // UserDataController.Start has already run.
            string v = userDataController.GetUserVersion();
            if(!v.Equals("1.0.0")) {
                WriteUserDataInfo();
            }
        }
    }

    void WriteUserDataInfo() {
        // SetUserVersion saves, so after this call ExistUserData returns true.
        userDataController.SetUserVersion("1.0.0");
        userDataController.SetUserFirstExecutionDate(DateTime.Now);
    }
}
