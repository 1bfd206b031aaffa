// The losing ending, spawned as Cathulu is.
public class Sloth : Cathulu { }
